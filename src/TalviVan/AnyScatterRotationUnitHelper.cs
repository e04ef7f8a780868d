/*
 * Decides speed-up and scatter sounds for reels where scatter columns need not be adjacent, so
 * scatters in any columns add up. CountScatter reports at most 1 per column. Because of this,
 * every count here is a number of scatter columns, and each column not yet checked can add at most
 * one more.
 */
using LitJson;
using UnityEngine.Assertions;
using System.Collections.Generic;

namespace TalviVan
{
    /// <summary>
    /// 默认rotation规则，每个Column只有一个Item
    /// </summary>
    public class AnyScatterRotationUnitHelper : IRotationUnitHelper
    {
        protected virtual int GetLeastCount()
        {
            return 3;
        }

        /// <summary>
        /// 返回Scatter能否相连
        /// </summary>
        /// <returns></returns>
        public virtual bool IsAdjacent()
        {
            return false;
        }

        /// <summary>
        /// 每轴只会出一个scatter
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public virtual bool IsScatter(int itemId)
        {
            return 0 == itemId;
        }

        public virtual bool IsSpeedUp(SpinResult result, int column)
        {
            if(IsColumnNeverSpeedUp(column))
            {
                return false;
            }

            if (result == null)
            {
                return false;
            }
            //统计当前轴之前滚动轮的scatter数量
            int scatterNumber = 0;
            for (int i = 0; i < column; i++)
            {
                if (CountScatter(result.GetItemList(i)) > 0)
                {
                    scatterNumber++;
                }
            }

            // Counts the scatter columns before this one regardless of gaps; with the least count
            // of 3, any two earlier scatter columns make this column speed up.
            if (scatterNumber >= GetLeastCount() - 1)
            {
                return true;
            }
            return false;
        }

        protected virtual bool IsColumnNeverSpeedUp(int column)
        {
            return false;
        }

        public virtual int CountScatter(List<Item> itemList)
        {
            foreach (Item item in itemList)
            {
                if (IsScatter(item.symbol.ItemID))
                {
                    // Stops at the first match, so several scatters in one column still count as
                    // 1.
                    return 1;
                }
            }
            return 0;
        }

        public virtual string GetScatterSound(SpinResult spinResult, int column) {
            int currentColumnScatterNumber = CountScatter(spinResult.GetItemList(column));

            // 如果当前滚动轴上没有scatter, 则不发声音
            if (currentColumnScatterNumber == 0)
            {
                return null;
            }

            int scatterNumber = 0;
            for (int i = 0; i <= column; i++)
            {
                scatterNumber += CountScatter(spinResult.GetItemList(i));
            }

            // Best possible total if every later column lands one scatter. With 5 columns and
            // scatters in columns 0 and 3, column 3 gives 2 + 1 = 3, which reaches the least count
            // and returns "scatter_2". A lone scatter in column 3 gives 1 + 1 = 2 and null.
            int remainedScatterNumber = scatterNumber + (ThemeConfigPool.GetCurrentConfig().Columns - column - 1);
            if (remainedScatterNumber >= GetLeastCount())
            {
                return "scatter_" + scatterNumber;
            }

            return null;
        }

        public virtual string GetFastStopScatterSound (SpinResult spinResult) { 
            int totalScatterNumber = 0;
            for ( int ci = 0; ci < ThemeConfigPool.GetCurrentConfig().Columns; ci++ ) { 
                if ( CountScatter( spinResult.GetItemList( ci ) ) > 0 ) { 
                    totalScatterNumber++;
                }
            }
            // Scans down from column Columns - 3 for the last column there that holds a scatter.
            // The total includes that column, so the result is "scatter_" plus the total. For
            // example, scatters in columns 1 and 4 of 5 give "scatter_2", while scatters only in
            // columns 3 and 4 give null.
            for ( int ci = ThemeConfigPool.GetCurrentConfig().Columns - GetLeastCount(); ci >= 0; ci-- ) {
                int currentColumnScatterNumber = 0;
                if ( CountScatter( spinResult.GetItemList( ci ) ) > 0 ) { 
                    for (int j = 0; j < ci; j++ ) { 
                        if ( CountScatter( spinResult.GetItemList( j ) ) > 0 ) {
                            currentColumnScatterNumber++;
                        }
                    }
                    if ( totalScatterNumber > currentColumnScatterNumber ) {
                        return "scatter_" + totalScatterNumber;
                    } else {
                        return "scatter_" + currentColumnScatterNumber;
                    }
                }
            }
            
            // Also reached when there are fewer than 3 columns, since the scan then starts below
            // 0.
            return null;
        }
    }
}
