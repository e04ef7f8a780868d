/*
 * Decides, for reels where scatters count only in an unbroken run from the first column, whether a
 * column should spin faster and which scatter sound to play. Each check counts the columns that
 * hold at least one scatter through CountScatter, which relies on IsScatter. Subclasses can change
 * the scatter ID, the least count and the never-speed-up columns by overriding the virtual hooks.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine.Assertions;

namespace TalviVan
{
    /// <summary>
    /// 默认rotation规则，每个Column只有一个Item
    /// </summary>
    public class AdjacentScatterRotationUnitHelper : IRotationUnitHelper
    {
        /// <summary>
        /// Number of scatter columns the feature needs; IsSpeedUp starts speeding up once one fewer
        /// than this has landed.
        /// </summary>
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
            return true;
        }

        public virtual bool IsScatter(int itemId)
        {
            // Item ID 0 counts as the scatter unless a subclass overrides this.
            return 0 == itemId;
        }

        /// <summary>
        /// 计算列表中的Scatter数量
        /// </summary>
        /// <param name="itemList"></param>
        /// <returns></returns>
        public virtual int CountScatter(List<Item> itemList)
        {
            int ret = 0;
            // Counts every matching item, so a column with two scatters adds 2.
            foreach (Item item in itemList)
            {
                if (IsScatter(item.symbol.ItemID))
                {
                    ret++;
                }
            }

            return ret;
        }

        public virtual bool IsSpeedUp(SpinResult result, int column)
        {

            if (IsColumnNeverSpeedUp(result, column))
            {
                return false;
            }
            //Scatter变速规则,有scatter不代表着是scatter轴，可能是中奖和free1行为。所以需要满足前置条件
            if (result == null)
            {
                return false;
            }
            int scatterNumber = 0;
            for (int i = 0; i < column; i++)
            {
                if (CountScatter(result.GetItemList(i)) > 0)
                {
                    scatterNumber++;
                }
            }

            // Every column before this one must hold a scatter. For example, column 3 with no
            // scatter in column 1 gives 2 != 3 and stops here.
            if (scatterNumber != column) return false; //前面没有触发变速表示前导条件不满足.
            // With the least count of 3, column 2 speeds up once columns 0 and 1 both hold a
            // scatter (2 >= 2). Column 0 never does, since 0 < 2.
            if (scatterNumber >= GetLeastCount() - 1)
            {
                return true;
            }
            return false;
        }

        public virtual string GetScatterSound(SpinResult spinResult, int column) { 
            if ( spinResult == null ) {
                return null;
            }
            int scatterNumber = 0;
            for ( int i = 0; i <= column; i++ ) { 
                if ( CountScatter( spinResult.GetItemList( i ) ) > 0 ) { 
                    scatterNumber++;
                }
            }
            // A sound plays only while the run is unbroken through this column; column 2 with
            // scatters in columns 0, 1 and 2 gives "scatter_3".
            if ( scatterNumber == column + 1 ) {
                return "scatter_" + scatterNumber;
            }

            return null;
        }

        public virtual string GetFastStopScatterSound( SpinResult spinResult ) { 
            if ( spinResult == null  ) { 
                return null;
            }
            int scatterNumber = 0;
            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                // Counts the leading run of scatter columns and returns its length at the first
                // column without one, or null when column 0 has none.
                if (CountScatter(spinResult.GetItemList(i)) > 0)
                {
                    scatterNumber++;
                } else
                {
                    if ( scatterNumber > 0) {
                        return "scatter_" + scatterNumber;
                    } else {
                        return null;
                    }
                }
            }
            return null;
        }

        protected virtual bool IsColumnNeverSpeedUp(SpinResult result, int column)
        {
            return false;
        }
    }
}
