/*
 * Controls when the respin feature triggers in this theme and what it collects. It triggers only
 * when the session reports a respin hit and plays the feature_trigger sound. Its bonus list is
 * every reel image whose symbol ID is 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.liondance
{
    public class LionDanceRespinHitPlayer : RespinHitPlayer
    {
        protected override string GetSoundName()
        {
            return "feature_trigger";
        }

        protected override List<ItemImage> GetAllBonus()
        {
            List<ItemImage> list = new List<ItemImage>();
            list.AddRange(RotationController.Instance.FindItemImageList(2));
            Debug.Log("bonus 个数：" + list.Count);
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
