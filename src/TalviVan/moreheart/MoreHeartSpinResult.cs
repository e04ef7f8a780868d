/*
 * Builds one spin result for this theme from server JSON and then rewrites the reel grid before
 * anything reads it. The constructor reads the hit-line win, the bonus count and the bonus feature
 * list. In free spins it first offsets every symbol in column 2 by 12 IDs. It then replaces each
 * JACKPOT feature cell with its symbol ID plus 9. When a qualifying bonus feature is present and
 * there is a win, the total is split into the hit-line win and OtherWin, and the win type is
 * recomputed. Last, each column is rebuilt from its IDs, so runs of equal IDs become one multi-row
 * Item.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace TalviVan.moreheart
{
    public class MoreHeartSpinResult : SpinResult
    {
        public int Bonus_Count { get; private set; }
        public List<BonusFeature> Bonus_Feature { get; private set; }
        public List<JackpotWin> JackpotWinList { get; set; }
        public long OtherWin { get; private set; }
        public long HitLineWin { get; private set; }

		/// <summary>
		/// The order matters because SpinReplaceFeature reads the ItemIDs that
		/// FreeSpinReSetItemList has already shifted. For example, ID 5 in column 2 of a free spin
		/// becomes 17, and its jackpot symbol becomes 26.
		/// </summary>
		public MoreHeartSpinResult(JsonData data) : base(data)
		{
            OtherWin = 0;
            HitLineWin = JsonUtil.GetLong(data, "hitline_win", 0);
            Bonus_Count = JsonUtil.GetInt(data, "bonus_count", 0);
            Bonus_Feature = GetBonus_Feature(data["bonus_features"]);
            if (ThemeSession.Instance.IsFreeSpin())
            {
                ItemList = FreeSpinReSetItemList(ItemList);
            }
            ItemList = SpinReplaceFeature(ItemList);
            // For example, TotalWins 500 and HitLineWin 300 give OtherWin 200 and TotalWins 300.
            // The win type then comes from 300 / TotalBets, not from the full 500.
            if (Contains_BonusFeature() && TotalWins != 0)
            {
                OtherWin = TotalWins - HitLineWin;
                TotalWins = HitLineWin;
                WinType = WinTypeHelper.GetWinTypeWithWinRatio((float)TotalWins / (float)ThemeSession.Instance.TotalBets);
            }

            // This runs after every replacement, so the merging of tall symbols sees the final
            // IDs.
            ItemList = GetIemList(ItemList);
		}

        /// <summary>
        /// In free spins, only a feature at column 2, row 0 counts. Otherwise at least 6 features
        /// are needed, whatever their type.
        /// </summary>
        private bool Contains_BonusFeature()
        {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                foreach (BonusFeature bonusFeature in Bonus_Feature)
                {
                    if (bonusFeature.position.Equals(new Position(2, 0)))
                    {
                        return true;
                    }
                }
                return false;
            }
            return Bonus_Feature.Count >= 6;
        }

        /// <summary>
        /// The number of rows comes from the current theme config, not from the length of each
        /// column.
        /// </summary>
        private List<List<Item>> GetIemList(List<List<Item>> ItemList)
        {
            List<List<Item>> output = new List<List<Item>>();
            for (int i = 0; i < ItemList.Count; i++)
            {
                int[] outItems = TransformJArrayToIntArray(ItemList[i]);
                List<Item> columnItems = GetColumnItems(outItems, ThemeConfigPool.GetCurrentConfig().Rows);
                output.Add(columnItems);
            }
            return output;
        }

        /// <summary>
        /// Entries are kept in JSON order, and each array element becomes one BonusFeature.
        /// </summary>
        private List<BonusFeature> GetBonus_Feature(JsonData data)
        {
            List<BonusFeature> list = new List<BonusFeature>();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData jsonData = data[i];
                list.Add(new BonusFeature(jsonData));
            }
            return list;
        }

        /// <summary>
        /// itemsList is the same list object as itemList, so the grid is changed in place. A
        /// Bonus_Count of 0 skips every feature, even when the list has entries.
        /// </summary>
        protected virtual List<List<Item>> SpinReplaceFeature(List<List<Item>> itemList)
        {
            if (Bonus_Count == 0)
            {
                return itemList;
            }
            List<List<Item>> itemsList = itemList;
            foreach (BonusFeature bf in Bonus_Feature)
            {
                string type = bf.type;
                if (type == "JACKPOT")
                {
                    Symbol symbol = SlotsResourcesLoader.GetSymbol(itemsList[bf.position.Column][bf.position.Row].symbol.ItemID + 9);
                    itemsList[bf.position.Column][bf.position.Row] = new Item(symbol);
                    // In a free spin, a jackpot at the top of column 2 also fills rows 1 and 2
                    // with the same symbol.
                    if (bf.position.Equals(new Position(2, 0))&&ThemeSession.Instance.IsFreeSpin())
                    {
                        itemsList[bf.position.Column][1] = new Item(symbol);
                        itemsList[bf.position.Column][2] = new Item(symbol);
                    }
                }
            }
            return itemsList;
        }
        /// <summary>
        /// Only column index 2 is touched, and its cells are replaced in place.
        /// </summary>
        private List<List<Item>> FreeSpinReSetItemList(List<List<Item>> itemList)
        {
            List<Item> column = itemList[2];
            for (int i = 0; i < column.Count;i++ )
            {
                Symbol symbol = SlotsResourcesLoader.GetSymbol(column[i].symbol.ItemID + 12);
                column[i] = new Item(symbol);
            }
            Debug.Log("list : " + column.Count);
            itemList[2] = column;
            return itemList;
        }
        

        /// <summary>
        /// Walks the rows, and at each start row takes the run of equal IDs, capped at the symbol's
        /// height. Only the first Item gets OffsetRows, which is the part of a tall symbol cut off
        /// above the window. Example: with rows 3 and IDs [7,7,4], where symbol 7 spans 3 rows, the
        /// run is 2, OffsetRows is 1 and i jumps to 2. Then 4 gives one Item, so the list holds 2
        /// Items.
        /// </summary>
        public List<Item> GetColumnItems(int[] columnItems, int rows)
		{
			int i = 0;
			List<Item> list = new List<Item>();
			while (i < rows)
			{
				Symbol symbol = SlotsResourcesLoader.GetSymbol(columnItems[i]);
				Item item = new Item(symbol);
				int num = ContinousCount(columnItems, i);
				if (num > symbol.Rows)
				{
					num = symbol.Rows;
				}
				if (i == 0)
				{
					item.OffsetRows = item.symbol.Rows - num;
				}
				i += num;
				list.Add(item);
			}
			return list;
		}
		/// <summary>
		/// Returns at least 1. The run can extend past the visible rows, because it is bounded only
		/// by the array length.
		/// </summary>
		private int ContinousCount(int[] columnItems, int row)
		{
			int num = 1;
			while (row < columnItems.Length - 1)
			{
				if (columnItems[row] == columnItems[row + 1])
				{
					num++;
				}
				else
				{
					break;
				}
				row++;
			}
			return num;
		}
		/// <summary>
		/// Flattens a column to its symbol IDs so that GetColumnItems can re-merge them.
		/// </summary>
		public int[] TransformJArrayToIntArray(List<Item> array)
		{
			int[] ret = new int[array.Count];
			for (int i = 0; i < array.Count; i++)
			{
                ret[i] = array[i].symbol.ItemID;
			}
			return ret;
		}

        /// <summary>
        /// Used for a grid built locally, with no bonus data. The collections start empty and the
        /// wins start at zero.
        /// </summary>
        public MoreHeartSpinResult(List<List<Item>> itemList)
            : base(itemList)
        {
            Bonus_Count = 0;
            Bonus_Feature = new List<BonusFeature>();
            JackpotWinList = new List<JackpotWin>();
            OtherWin = 0;
            HitLineWin = 0;
        }

        /// <summary>
        /// Passes every value to the base constructor and assigns none of the bonus or jackpot
        /// properties declared here.
        /// </summary>
        public MoreHeartSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, long totalWins, int freeSpinCount, int chooseFreeSpin)
            : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
            
        }
    }
}
