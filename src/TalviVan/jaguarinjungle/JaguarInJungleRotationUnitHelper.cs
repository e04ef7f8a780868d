/*
 * In free spins, speeds up a column's reel also when any column to its left is filled with one ID,
 * besides the base rule; outside free spins only the base rule decides.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.jaguarinjungle
{
    public class JaguarInJungleRotationUnitHelper : AnyScatterRotationUnitHelper
    {
        public override bool IsSpeedUp(SpinResult result, int column)
        {
            if(ThemeSession.Instance.IsFreeSpin())
            {
                return IsStackBefore(result, column) || base.IsSpeedUp(result, column);
            }
            return base.IsSpeedUp(result, column);
        }

        private int CountFirstItems(List<Item> itemList)
        {
            // Counts every item matching the first item's ID, wherever it sits; the list must not
            // be empty.
            int first = itemList[0].symbol.ItemID;
            int count = 0;
            foreach (var item in itemList)
            {
                if (item.symbol.ItemID == first)
                {
                    count += 1;
                }
            }
            return count;
        }

        private bool IsStackBefore(SpinResult result, int column)
        {
            for (int i = 0; i < column; i++)
            {
                var itemList = result.GetItemList(i);
                int count = CountFirstItems(itemList);
                // For example, [5, 5, 5] gives 3 of 3, a stacked column; column 0 has none before
                // it and gives false.
                if (count == itemList.Count)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
