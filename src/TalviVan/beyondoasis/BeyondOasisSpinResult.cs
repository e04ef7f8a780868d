/*
 * Parses one spin of this theme from JSON and reshapes it for display. The main constructor reads
 * the line win, bonus count and bonus features, then regroups each reel into items that may span
 * rows. In free spin it keeps only reels 0, 2 and 4, and rebuilds reel 2 as a single item. In free
 * spin, or with six or more bonus features, TotalWins keeps only the line win, the rest moves to
 * OtherWin, and the win type is recomputed. GetBounsFeature maps a displayed position back to its
 * feature.
 */
namespace TalviVan.beyondoasis
{
    using System.Collections.Generic;
    using LitJson;

    public class BeyondOasisSpinResult : SpinResult
    {
        public BeyondOasisSpinResult(JsonData data, int reSpinCount) : base(data)
        {
            // Starts empty; BeyondOasisSpinResultList attaches the jackpot wins afterwards.
            this.JackpotWinList = new List<JackpotWin>();
            this.OtherWin = 0L;
            this.HitLineWin = JsonUtil.GetLong(data, "hitline_win", 0L);
            this.Bonus_Count = JsonUtil.GetInt(data, "bonus_count", 0);
            // Each "bonus_features" entry is an array of column, row, type and reward.
            this.Bonus_Feature = this.GetBonus_Feature(data["bonus_features"]);
            // Regrouping runs before the free spin reduction.
            this.ItemList = this.GetIemList(this.ItemList);
            if (ThemeSession.Instance.IsFreeSpin())
            {
                this.ItemList = this.FreeSpinReSetItemList(this.ItemList);
            }
            if (ThemeSession.Instance.IsFreeSpin())
            {
                // Example: a total of 5000 with a line win of 1200 and a bet of 100 gives OtherWin
                // 3800, TotalWins 1200, and a win ratio of 12 for the win type.
                if (this.TotalWins != 0L)
                {
                    this.OtherWin = this.TotalWins - this.HitLineWin;
                    this.TotalWins = this.HitLineWin;
                    UnityEngine.Debug.Log("total wins :" + this.TotalWins);
                    this.WinType = WinTypeHelper.GetWinTypeWithWinRatio(((float)this.TotalWins) / ((float)ThemeSession.Instance.TotalBets));
                }
            }
            else if ((this.Bonus_Feature.Count >= 6) && (this.TotalWins != 0L))
            {
                // Outside free spin, the split needs six or more bonus features. A zero total
                // leaves the parsed values as they are.
                this.OtherWin = this.TotalWins - this.HitLineWin;
                this.TotalWins = this.HitLineWin;
                UnityEngine.Debug.Log("total wins :" + this.TotalWins);
                this.WinType = WinTypeHelper.GetWinTypeWithWinRatio(((float)this.TotalWins) / ((float)ThemeSession.Instance.TotalBets));
            }
        }

        /// <summary>
        /// Builds a result from reels alone, with empty lists and zero counts and wins.
        /// </summary>
        public BeyondOasisSpinResult(List<List<Item>> itemList) : base(itemList)
        {
            this.Bonus_Count = 0;
            this.Bonus_Feature = new List<BeyondOasisBonusFeature>();
            this.JackpotWinList = new List<JackpotWin>();
            this.OtherWin = 0L;
            this.HitLineWin = 0L;
        }

        /// <summary>
        /// This constructor and the next set none of the theme fields, so Bonus_Feature and
        /// JackpotWinList stay null.
        /// </summary>
        public BeyondOasisSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, long totalWins, int freeSpinCount, int chooseFreeSpin) : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
        }

        public BeyondOasisSpinResult(JsonData data) : base(data)
        {
        }

        public int Bonus_Count { get; private set; }

        public List<BeyondOasisBonusFeature> Bonus_Feature { get; private set; }

        public List<JackpotWin> JackpotWinList { get; set; }

        public long OtherWin { get; private set; }

        public long HitLineWin { get; private set; }

        /// <summary>
        /// Each reel is flattened to symbol IDs, then regrouped by GetColumnItems using the current
        /// config's row count.
        /// </summary>
        private List<List<Item>> GetIemList(List<List<Item>> ItemList)
        {
            List<List<Item>> list = new List<List<Item>>();
            for (int i = 0; i < ItemList.Count; i++)
            {
                int[] columnItems = this.TransformJArrayToIntArray(ItemList[i]);
                List<Item> columnItems2 = this.GetColumnItems(columnItems, ThemeConfigPool.GetCurrentConfig().Rows);
                list.Add(columnItems2);
            }
            return list;
        }

        private List<BeyondOasisBonusFeature> GetBonus_Feature(JsonData data)
        {
            List<BeyondOasisBonusFeature> list = new List<BeyondOasisBonusFeature>();
            // Each element's first two values must parse as integers, or int.Parse throws.
            for (int i = 0; i < data.Count; i++)
            {
                JsonData data2 = data[i];
                BeyondOasisBonusFeature item = new BeyondOasisBonusFeature(int.Parse(data2[0].ToString()), int.Parse(data2[1].ToString()), data2[2].ToString(), data2[3].ToString());
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// In free spin, displayed reels 0, 1 and 2 stand for source reels 0, 2 and 4. Reel 1
        /// matches any feature on source reel 2 whatever its row, and reel 2 matches source reel 4
        /// on the same row. Reel 0 falls through to the exact match, and other reels match nothing.
        /// Outside free spin, only an exact column and row match counts. The first match in list
        /// order wins; no match gives null.
        /// </summary>
        public BeyondOasisBonusFeature GetBounsFeature(Position position)
        {
            foreach (BeyondOasisBonusFeature feature in this.Bonus_Feature)
            {
                if (ThemeSession.Instance.IsFreeSpin())
                {
                    if ((position.Column == 1) && (feature.col == 2))
                    {
                        return feature;
                    }
                    if (((position.Column == 2) && (feature.col == 4)) && (position.Row == feature.row))
                    {
                        return feature;
                    }
                    if (position.Column != 0)
                    {
                        continue;
                    }
                }
                if ((feature.col == position.Column) && (feature.row == position.Row))
                {
                    return feature;
                }
            }
            return null;
        }

        private List<List<Item>> SpinReplaceFeature(List<List<Item>> itemList)
        {
            if (this.Bonus_Count == 0)
            {
                return itemList;
            }
            List<List<Item>> list = itemList;
            foreach (BeyondOasisBonusFeature feature in this.Bonus_Feature)
            {
                int row = feature.row;
                int col = feature.col;
                string type = feature.type;
                string reward = feature.reward;
                if (type == "JACKPOT")
                {
                    Symbol symbol = SlotsResourcesLoader.GetSymbol(list[col][row].symbol.ItemID + 9);
                    list[col][row] = new Item(symbol);
                }
            }
            return list;
        }

        /// <summary>
        /// Drops source reels 1 and 3. With five reels it keeps 0, 2 and 4, and passes 4, the last
        /// source index, as columns.
        /// </summary>
        private List<List<Item>> FreeSpinReSetItemList(List<List<Item>> itemList)
        {
            List<List<Item>> list = new List<List<Item>>();
            for (int i = 0; i < itemList.Count; i++)
            {
                if ((i != 1) && (i != 3))
                {
                    list.Add(this.ResetItemList(itemList[i], i, itemList.Count - 1));
                }
            }
            return list;
        }

        /// <summary>
        /// The first and last reels pass through unchanged. Reel 2 becomes one item whose symbol ID
        /// is the top item's ID plus 12, and any other reel becomes an empty list.
        /// </summary>
        private List<Item> ResetItemList(List<Item> items, int col, int columns)
        {
            List<Item> list = new List<Item>();
            if ((col == 0) || (col == columns))
            {
                return items;
            }
            if (col == 2)
            {
                Symbol symbol = SlotsResourcesLoader.GetSymbol(items[0].symbol.ItemID + 12);
                list.Add(new Item(symbol));
            }
            return list;
        }

        /// <summary>
        /// Turns each run of equal IDs into one item, capped at the symbol's height, and advances
        /// by that run. Only the first item gets OffsetRows: its height minus the run it covers.
        /// Example: with rows 3, IDs [7, 7, 4] and symbol 7 three rows tall, the first item covers
        /// 2 rows with OffsetRows 1, then symbol 4 covers row 2. columnItems needs at least rows
        /// entries.
        /// </summary>
        public List<Item> GetColumnItems(int[] columnItems, int rows)
        {
            int row = 0;
            List<Item> list = new List<Item>();
            while (row < rows)
            {
                Symbol sbl = SlotsResourcesLoader.GetSymbol(columnItems[row]);
                Item item = new Item(sbl);
                int num3 = this.ContinousCount(columnItems, row);
                if (num3 > sbl.Rows)
                {
                    num3 = sbl.Rows;
                }
                if (row == 0)
                {
                    item.OffsetRows = item.symbol.Rows - num3;
                }
                row += num3;
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Counts equal IDs from row onward, at least 1, and may run past the visible rows to the
        /// array's end. For example, [5, 5, 5, 2] from index 0 gives 3.
        /// </summary>
        private int ContinousCount(int[] columnItems, int row)
        {
            int num = 1;
            while (row < (columnItems.Length - 1))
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
        /// Returns the symbol IDs in reel order, for GetIemList's regrouping.
        /// </summary>
        public int[] TransformJArrayToIntArray(List<Item> array)
        {
            int[] numArray = new int[array.Count];
            for (int i = 0; i < array.Count; i++)
            {
                numArray[i] = array[i].symbol.ItemID;
            }
            return numArray;
        }
    }
}
