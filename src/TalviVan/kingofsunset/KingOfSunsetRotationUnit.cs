/*
 * After a reel stops, hands its result images of IDs 2, 1 and 0 to the TopViewPort's
 * PopIntoFrontEnd in three passes, in that order. All ID-2 images go before any ID-1 image, and
 * all ID-1 before any ID-0; other IDs are left alone.
 */
using UnityEngine;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetRotationUnit : ClassicRotationUnit
    {
        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            var viewPort = GameObject.FindObjectOfType<TopViewPort>();
            foreach (var item in ResultItemImageList)
            {
                if (item.Item.symbol.ItemID == 2)
                {
                    viewPort.PopIntoFrontEnd(item);
                }
            }

            foreach (var item in ResultItemImageList)
            {
                if (item.Item.symbol.ItemID == 1)
                {
                    viewPort.PopIntoFrontEnd(item);
                }
            }

            foreach (var item in ResultItemImageList)
            {
                if (item.Item.symbol.ItemID == 0)
                {
                    viewPort.PopIntoFrontEnd(item);
                }
            }
        }
    }
}
