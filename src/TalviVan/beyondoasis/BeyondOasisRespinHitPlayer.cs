/*
 * Plays the respin hit with the "sounds/electro_bc" sound over all reel items of symbols 2 and 14.
 * It reports itself ready only when the session says this spin hit respin.
 */
namespace TalviVan.beyondoasis
{
    using System.Collections.Generic;
    using UnityEngine;

    public class BeyondOasisRespinHitPlayer : RespinHitPlayer
    {
        protected override string GetSoundName()
        {
            return "sounds/electro_bc";
        }

        protected override List<ItemImage> GetAllBonus()
        {
            List<ItemImage> list = new List<ItemImage>();
            // Symbol 2 images come first in the list, then symbol 14.
            list.AddRange(RotationController.Instance.FindItemImageList(2));
            list.AddRange(RotationController.Instance.FindItemImageList(14));
            return list;
        }

        protected override bool IsReady()
        {
            if (ThemeSession.Instance.IsHitRespin())
            {
                return true;
            }
            return false;
        }
    }
}
