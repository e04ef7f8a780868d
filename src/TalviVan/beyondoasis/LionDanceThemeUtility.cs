/*
 * Supplies Lion Dance theme values. The fixed-item list is every item image that the rotation
 * controller finds for BONUS_ID, and both bonus frame scale rates are -0.1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.beyondoasis
{
    public class LionDanceThemeUtility : LightningLinkThemeUtility
    {
        public override List<ItemImage> GetFixedList()
        {
            List<ItemImage> tempList = RotationController.Instance.FindItemImageList(BONUS_ID);
            return tempList;
        }

        public override float BonusFrameWidthScaleRate => -0.1f;

        public override float BonusFrameHeightScaleRate => -0.1f;
    }
}
