/*
 * Tells the adjacent-scatter reel logic which symbol ids are scatters, and when column 2 must not
 * speed up, using the three-matching-wild rule from the controllers' bonus check.
 */
using System.Collections.Generic;
using System.Linq;

namespace TalviVan.wayoffortune
{
    public class WayOfFortuneRotationUnitHelper : AdjacentScatterRotationUnitHelper
    {
        public override bool IsScatter(int itemId)
        {
            // Ids 0 to 4, covering all four wild ids plus 0.
            int[] scatter = new int[] { 0, 1, 2, 3, 4 };
            return scatter.Contains(itemId);
        }

        protected override bool IsColumnNeverSpeedUp(SpinResult result, int column)
        {
            List<Item> itemList = result.GetItemList(2);
            List<int> wildID = new List<int>() { 1, 2, 3, 4 };

            if (column == 2 && 
                itemList[0].symbol.ItemID == itemList[1].symbol.ItemID && 
                itemList[0].symbol.ItemID == itemList[2].symbol.ItemID &&
                wildID.Contains(itemList[0].symbol.ItemID))
            {
                return true;
            }

            return base.IsColumnNeverSpeedUp(result, column);
        }
    }
}
