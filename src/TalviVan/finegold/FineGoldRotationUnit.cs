/*
 * Customises reel behaviour around items whose ItemID is 0: IsSpeedUp counts them in the columns
 * before the given one, and GetLandSound picks a numbered sound name.
 */
using System.Collections.Generic;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.finegold
{
    public class FineGoldRotationUnit : ClassicRotationUnit
    {

        public override bool IsSpeedUp(int column, SpinResult result)
        {

            if (result == null)
            {
                return false;
            }
            // Counts every ID-0 item in columns 0 to column-1. For example, column 3 with two, one
            // and two such items gives 5, which returns true; column 2 never can.
            int count = 0;
            int itemID = 0;
            for (int i = 0; i < column; i++)
            {
                List<Item> itemList = result.GetItemList(i);
                for (int n = 0; n < itemList.Count; n++)
                {
                    if (itemList[n].symbol.ItemID == itemID)
                    {
                        count++;
                    }
                }
            }
            if (count >= 5 && column > 2)
            {
                return true;
            }
            return false;
        }

        protected override string GetLandSound(SpinResult spinResult)
        {

            int scatterAmount = 0;
            int itemID = 0;
            // Counts the columns up to and including current_column that contain the item, so hits
            // in columns 0 and 2 with current_column 2 give "scatter_2"; a current column without
            // it gives null.
            for (int i = 0; i <= current_column; i++)
            {

                if (spinResult.IsHaveItemInColumn(i, itemID))
                {
                    scatterAmount++;
                }
            }

            if (spinResult.IsHaveItemInColumn(current_column, itemID))
            {
                return "scatter_" + scatterAmount;
            }
            return null;
        }
    }
}
