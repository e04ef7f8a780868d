/*
 * PelicansTreasureRotationUnit adds nothing to ClassicRotationUnit. Its nested
 * KingOfSunsetRotationUnit pushes result symbols to the TopViewPort front end again after the base
 * stop.
 */
using UnityEngine;

namespace TalviVan.pelicanstreasure
{
    public class PelicansTreasureRotationUnit : ClassicRotationUnit
    {
        public class KingOfSunsetRotationUnit : ClassicRotationUnit
        {
            protected override void OnStoped(SpinResult result)
            {
                base.OnStoped(result);
                //需要将x2在w图标之下，w图标在背景之下
                TopViewPort topViewPort = GameObject.FindObjectOfType<TopViewPort>();
                // Three passes fix the call order: all ID 2 images first, then ID 1, then ID 0;
                // other IDs are left alone.
                foreach (var itemImage in ResultItemImageList)
                {
                    if (itemImage.Item.symbol.ItemID == 2)
                    {
                        topViewPort.PopIntoFrontEnd(itemImage);
                    }
                }

                foreach (var itemImage in ResultItemImageList)
                {
                    if (itemImage.Item.symbol.ItemID == 1)
                    {
                        topViewPort.PopIntoFrontEnd(itemImage);
                    }
                }
                foreach (var itemImage in ResultItemImageList)
                {
                    if (itemImage.Item.symbol.ItemID == 0)
                    {
                        topViewPort.PopIntoFrontEnd(itemImage);
                    }
                }
            }
        }
    }
}
