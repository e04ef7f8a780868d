/*
 * Makes this theme's bonus frame 10% wider than its symbol sprite, and lists bonus item images by
 * BONUS_ID and then BONUS_ID_2.
 */
using System.Collections.Generic;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisThemeUtility : LightningLinkThemeUtility
    {
        public override float BonusFrameWidthScaleRate
        {
            get
            {
                return 0.1f;
            }
        }

        public override List<ItemImage> GetFixedList()
        {
            //Bonus图标：箭头指向的2、14
            List<ItemImage> items = RotationController.Instance.FindItemImageList(BONUS_ID);
            items.AddRange(RotationController.Instance.FindItemImageList(BONUS_ID_2));
            return items;
        }
    }
}
