/*
 * The base bottom text is skipped whenever IsSecondChance is nonzero. The images animated for
 * any-position hits are those with ID 0, followed by those with ID 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetFreeSpinHitPlayer : FreeSpinHitPlayer
    {
        protected override void SetBottonText()
        {
            KingOfSunsetSpinResult kingOfSunsetSpinResult = (KingOfSunsetSpinResult)spinResult;
            if (kingOfSunsetSpinResult.IsSecondChance != 0)
            {
                return;
            }
            base.SetBottonText();
        }

        protected override List<ItemImage> GetAnimationImagesAnyPostions()
        {
            var animationImages = new List<ItemImage>();
            animationImages = RotationController.Instance.FindItemImageList(0);
            animationImages.AddRange(RotationController.Instance.FindItemImageList(1));
            return animationImages;
        }
    }
}
