/*
 * A SpinResult holds one spin's outcome: a grid of Items stored column by column, plus win, free
 * spin, respin, jackpot, scatter, multiplier and level-reward values. The JsonData constructor
 * fills it from a server reply and has side effects. It updates the user's level from "exp_info",
 * and during a normal spin it registers itself on ThemeSession.Instance when it grants free spins.
 * Symbol lookups turn a grid row into an item index by adding up each Symbol.Rows, so a tall
 * symbol covers several rows. The replace methods swap items in place and keep their OffsetRows.
 * Subclasses can override how free spin ids, hit lines and jackpot lists are parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

namespace TalviVan
{
    public class SpinResult
    {
        /// <summary>
        /// The outer list holds columns and each inner list holds items from top to bottom. Because
        /// one item can span several rows, an inner index equals the grid row only when every
        /// symbol above it has Rows 1.
        /// </summary>
        protected List<List<Item>> ItemList;

        /// <summary>
        /// This value is read from "win_ratio" and used once to pick WinType. SetWinRaion changes
        /// it later without recomputing WinType.
        /// </summary>
        private float WinRatio;
        /// <summary>
        /// This constructor builds an empty result: every counter is zero, the lists are empty, the
        /// jackpot fields are null and WinType is NOWIN. SpinTimes and coins keep their default of
        /// 0.
        /// </summary>
        public SpinResult(List<List<Item>> itemList)
        {
            ItemList = itemList;
            TotalWins = 0;
            FreeSpinId = 0;
            FreeSpinCount = 0;
            RespinLeft = 0;
            level_coins = 0;
            pig_coint = 0;
            HitLines = new List<IHitLine>();
            Rereverse_HitLines = new List<IHitLine>();
            VipJackpotWin = null;
            JackpotInfo = null;
            JackpotWinList = new List<JackpotWin>();
            MultiplierItems = new List<MultiplierItem>();
            ChooseFreeSpin = 0;
            WinRatio = 0;
            WinType = WinType.NOWIN;
            scatter_rewards = 0L;
            scatter_count = 0;
        }

        public SpinResult(JsonData data)
        {
            // Missing numeric keys fall back to 0 through JsonUtil, whereas "item_list" and
            // "hit_lines" are read with the indexer.
            TotalWins = JsonUtil.GetLong(data, "total_wins", 0);
            FreeSpinId = GetFreeSpinId(data);
            FreeSpinCount = JsonUtil.GetInt(data, "free_spin_count", 0);
            ChooseFreeSpin = JsonUtil.GetInt(data, "choose_free_spin", 0);
            RespinLeft = JsonUtil.GetInt(data, "respin_left", 0);
            pig_coint = JsonUtil.GetLong(data, "pig_add_coins", 0);
            scatter_rewards = JsonUtil.GetLong(data, "scatter_rewards", 0);
            scatter_count = JsonUtil.GetInt(data, "scatter_count", 0);
            ItemList = SpinResultUtil.GetSpinItems(data["item_list"]);
            SpinTimes = JsonUtil.GetInt(data, "spintimes", 0);
            HitLines = GetHitLines(data);
            // Regular hit lines are sorted on their own. When reverse lines exist, they are sorted
            // separately and appended after the regular ones, so the combined list is ordered
            // within each group but not across both groups.
            HitLines.Sort((IHitLine x, IHitLine y) =>
            {
                return x.CompareTo(y);
            });

            // The reverse lines are read only when the theme's SlotsClasses reports that it has
            // them. Otherwise Rereverse_HitLines stays null.
            if(SlotsClasses.GetDefault().HasReverseHitLines())
            {
                Rereverse_HitLines = SpinResultUtil.GetHitLine(data["reverse_hit_line"], true);
                Rereverse_HitLines.Sort((IHitLine x, IHitLine y) =>
                {
                    return x.CompareTo(y);
                });

                HitLines.AddRange(Rereverse_HitLines);
            }

            var Vip = JsonUtil.GetJsonData(data, "vip_jackpot");
            if(Vip != null)
            {
                VipJackpotWin = new JackpotWin(Vip);
            }

            JackpotInfo = JsonUtil.GetJsonData(data, "jackpot_info"); 

            var exp_info = JsonUtil.GetJsonData(data, "exp_info");
            if (exp_info != null)
            {
                // Reading a reply updates the user's level at once, and the reward amount is kept
                // in level_coins.
                EvleRio.UserData.user.UpdateUserLevel(exp_info);
                level_coins = JsonUtil.GetLong(exp_info, "rewards", 0);
                Debug.Log("spinresult 中的等级奖励：" + level_coins);
            }

            JackpotWinList = ParseJackpotList(data);
            WinRatio = JsonUtil.GetFloat(data, "win_ratio", 0);
            // WinType comes only from the ratio, not from TotalWins.
            WinType = WinTypeHelper.GetWinTypeWithWinRatio(WinRatio);

            var multiplieritems = JsonUtil.GetJsonData(data, "multiplier_items");
            MultiplierItems = ParseMultiplierItems(multiplieritems);

            //FreeSpinResult
            if (!ThemeSession.Instance.IsFreeSpin())
            {
                // Only during a normal spin does a result that grants free spins or a free spin
                // choice become the session's HitFreeSpinResult. ThemeSession.UpdateSessionData
                // sets that field back to null.
                if (FreeSpinCount != 0 || ChooseFreeSpin != 0)
                {
                    ThemeSession.Instance.HitFreeSpinResult = this;
                }
            }
            coins = JsonUtil.GetLong(data, "coins", 0);
        }

        /// <summary>
        /// Only the five given values are set. JackpotWinList, MultiplierItems, Rereverse_HitLines
        /// and the jackpot fields stay null, and the other numbers stay 0.
        /// </summary>
        public SpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, long totalWins, int freeSpinCount, int chooseFreeSpin)
        {
            ItemList = itemList;
            HitLines = hitLines;
            TotalWins = totalWins;
            FreeSpinCount = freeSpinCount;
            ChooseFreeSpin = chooseFreeSpin;
        }

        public List<IHitLine> HitLines { get; private set; }
        public List<IHitLine> Rereverse_HitLines { get; protected set; }

        public List<JackpotWin> JackpotWinList { get; private set; }

        public JackpotWin VipJackpotWin { get; set; }

        public JsonData JackpotInfo { get; set; }

        public long TotalWins { get; protected set; }

        public int FreeSpinId { get; private set; }

        public int FreeSpinCount { get; protected set; }

        public int ChooseFreeSpin { get; protected set; }

        public int RespinLeft { get; private set; }

        public WinType WinType { get; protected set; }

        public long level_coins { get; private set; }

        public List<MultiplierItem> MultiplierItems { get; private set; }

        public long pig_coint { get; private set; }

        public long coins { get; private set; }

        public long scatter_rewards { get; protected set; }
        public int scatter_count { get; protected set; }
        public int SpinTimes { get; private set; }

        public virtual JsonData GetExtraData()
        {
            return null;
        }

        /// <summary>
        /// This counts only positive values, whereas the JSON constructor's session check accepts
        /// any non-zero value.
        /// </summary>
        public bool HasFreeSpin()
        {
            return FreeSpinCount > 0 || ChooseFreeSpin > 0;
        }

        /// <summary>
        /// Each entry is created through reflection with the JackpotWin type from SlotsClasses,
        /// passing one JsonData, so that type needs a constructor that takes JsonData. When
        /// "jackpot_list" is missing, the method returns an empty list.
        /// </summary>
        protected virtual List<JackpotWin> ParseJackpotList(JsonData data)
        {
            List<JackpotWin> jackpotWinList = new List<JackpotWin>();
            Type jackpotWinType = SlotsClasses.GetDefault().GetJackpotWin();

            // LitJson's JsonData implements IDictionary, so this cast checks whether the key
            // exists without throwing.
            if (((IDictionary)data).Contains("jackpot_list"))
            {
                var jackpotListData = data["jackpot_list"];
                var jackpotItemDataList = OnParseJackpotList(jackpotListData);
                for (int i = 0; i < jackpotItemDataList.Count; i++)
                {
                    var jackpotItemData = jackpotItemDataList[i];
                    jackpotWinList.Add((JackpotWin)Activator.CreateInstance(jackpotWinType, jackpotItemData));
                }
            }
            return jackpotWinList;
        }

        /// <summary>
        /// By default each element of a JSON array becomes one jackpot entry. If the value cannot
        /// be read as a list, an error is logged and the entries collected so far are returned.
        /// </summary>
        protected virtual List<JsonData> OnParseJackpotList(JsonData jackpotListScourceData)
        {
            List<JsonData> list = new List<JsonData>();
            try
            {
                for (int i = 0; i < jackpotListScourceData.Count; i++)
                {
                    list.Add(jackpotListScourceData[i]);
                }
            }
            catch (Exception)
            {
                Debug.LogError("data['jackpot_list'] 不是列表,请重写此函数自定义解析，返回列表数量即为JackpotWin类的个数");
                return list;
            }
            return list;
        }


        /// <summary>
        /// Each entry is a three-element array, read in order into MultiplierItem's constructor. A
        /// null value gives an empty list.
        /// </summary>
        private List<MultiplierItem> ParseMultiplierItems(JsonData _MultiplierItems)
        {
            List<MultiplierItem> MultiplierItemList = new List<MultiplierItem>();
            if (_MultiplierItems != null)
            {
                for (int i = 0; i < _MultiplierItems.Count; i++)
                {
                    var multiData = _MultiplierItems[i];
                    MultiplierItemList.Add(new MultiplierItem((int)multiData[0], (int)multiData[1], (int)multiData[2]));
                }
            }
            return MultiplierItemList;

        }

        /// <summary>
        /// A column outside the grid gives a new empty list instead of throwing. A valid column
        /// returns the stored inner list itself, so changes made through it alter this result.
        /// </summary>
        public List<Item> GetItemList(int column)
        {
            if (column >= ItemList.Count || column < 0)
            {
                return new List<Item>();
            }
            return ItemList[column];
        }

        /// <summary>
        /// excludeRows is compared with the item index i, not a grid row. For example, passing 0
        /// skips the first item in the column.
        /// </summary>
        public bool IsHaveItemInColumn(int column, int itemId, params int[] excludeRows)
        {
            var items = GetItemList(column);
            for (int i = 0; i < items.Count; i++)
            {
                if (excludeRows != null && excludeRows.Contains(i))
                {
                    continue;
                }
                if (items[i].symbol.ItemID == itemId)
                {
                    return true;
                }
            }
            return false;
        }


        public bool IsHaveItemInResult(int itemId)
        {
            // The loop runs over the current theme config's column count. Any column beyond
            // ItemList reads as empty through GetItemList, so it never matches.
            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                if (IsHaveItemInColumn(i, itemId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty or out-of-range column returns true, because no item in it mismatches.
        /// </summary>
        public bool IsFullItemInColumn(int column, int itemId)
        {
            var items = GetItemList(column);
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].symbol.ItemID != itemId)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获得item在依赖列中的idx
        /// </summary>
        public int GetItemIndex(int column, int row)
        {
            // The loop adds each symbol's Rows until the running total passes row. With Rows 2, 1
            // and 1, rows 0–1 map to index 0, row 2 to index 1 and row 3 to index 2, while row 4
            // or higher throws. The column itself must be within ItemList.
            int startRow = 0;
            for (int i = 0; i < ItemList[column].Count; i++)
            {
                var item = ItemList[column][i];
                startRow += item.symbol.Rows;
                if (startRow > row)
                {
                    return i;
                }
            }
            throw new Exception(string.Format("Item not Found at column: {0}, row: {1} ", column, row));
        }

        public Symbol GetSymbol(int column, int row)
        {
            // The grid row is first mapped to an item index, so asking for the lower half of a
            // tall symbol returns that same symbol.
            int index = GetItemIndex(column, row);
            return ItemList[column][index].symbol;
        }

        public Symbol GetSymbol(Position position)
        {
            return GetSymbol(position.Column, position.Row);
        }

        /// <summary>
        /// Because this is declared without override, it hides object.ToString. Only calls made
        /// through a SpinResult reference use it.
        /// </summary>
        public string ToString()
        {
            string str = string.Empty;
            foreach (var list in ItemList)
            {
                str += "[";
                foreach (var item in list)
                {
                    str += item.ToString() + ", ";
                }
                str += "],";
            }
            return str;
        }

        /// <summary>
        /// Row here is the inner item index, not the grid row that GetItemIndex works with. If a
        /// two-row symbol sits at index 0, the item at index 1 is reported at row 1 although it
        /// covers grid row 2.
        /// </summary>
        public List<Position> FindItemPositions(int itemId)
        {
            List<Position> itemPositions = new List<Position>();
            for (int iCol = 0; iCol < ItemList.Count; iCol++)
            {
                for (int iRow = 0; iRow < ItemList[iCol].Count; iRow++)
                {
                    if (itemId == ItemList[iCol][iRow].symbol.ItemID)
                    {
                        itemPositions.Add(new Position(iCol, iRow));
                    }
                }
            }
            return itemPositions;
        }

        /// <summary>
        /// Every column is scanned, and each match is replaced with a new Item built from the
        /// target symbol. The match's OffsetRows is copied over so its drawing offset stays the
        /// same.
        /// </summary>
        public void ReplaceItems(int originItemId, int targetItemId)
        {
            foreach (var list in ItemList)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].symbol.ItemID == originItemId)
                    {
                        var symbol = SlotsResourcesLoader.GetSymbol(targetItemId);
                        Item item = new Item(symbol);
                        item.OffsetRows = list[i].OffsetRows;
                        list[i] = item;
                    }
                }
            }
        }

        public void ReplaceItemsInCol(int originItemId, int targetItemId, int col)
        {
            // Unlike GetItemList, col is used as an index directly, so it must fall within
            // ItemList.
            for (int i = 0; i < ItemList[col].Count; i++)
            {
                if (ItemList[col][i].symbol.ItemID == originItemId)
                {
                    var symbol = SlotsResourcesLoader.GetSymbol(targetItemId);
                    Item item = new Item(symbol);
                    item.OffsetRows = ItemList[col][i].OffsetRows;
                    ItemList[col][i] = item;
                }
            }
        }
        /// <summary>
        /// 替换分布在矩阵中不连续位置处的items
        /// </summary>
        public void ReplaceItemsInPos(int originItemId, int targetItemId, int colIdx, int rowIdx)
        {
            if (ItemList==null)
            {
                Debug.LogError("ItemList == null， 数据为空");
                return;
            }
            if (colIdx >= ItemList.Count)
            {
                Debug.LogError("col= [" + colIdx + "]列数据错误");
                return;
            }
            // The row bound is taken from column 0's item count, so this check assumes every
            // column holds the same number of items.
            if (rowIdx >= ItemList[0].Count)
            {
                Debug.LogError("row= [" + rowIdx + "]行数据错误");
                return;
            }
            // The item is swapped only when the cell currently holds originItemId. Otherwise the
            // grid is left as it is.
            if (ItemList[colIdx][rowIdx].symbol.ItemID == originItemId)
            {
                    var symbol = SlotsResourcesLoader.GetSymbol(targetItemId);
                    Item item = new Item(symbol);
                    item.OffsetRows = ItemList[colIdx][rowIdx].OffsetRows;
                    ItemList[colIdx][rowIdx] = item;
            }
        }

        public void SetTotalWins(long coins)
        {
            TotalWins = coins;
        }

        public void SetWinRaion(float winRaion)
        {
            WinRatio = winRaion;
        }

        /// <summary>
        /// This repeats the constructor's "exp_info" step for level data that arrives separately.
        /// SpinResultList calls it for its first result.
        /// </summary>
        public void UpdateLevelCoins(JsonData jsonData)
        {
            if (jsonData != null)
            {
                EvleRio.UserData.user.UpdateUserLevel(jsonData);
                level_coins = JsonUtil.GetLong(jsonData, "rewards", 0);
                Debug.Log("spinresult 中的等级奖励：" + level_coins);
            }
        }

        public bool HasAnyPosiontItem()
        {
            // A positive scatter reward is the only test here; scatter_count is not checked.
            return scatter_rewards > 0;
        }

        protected virtual int GetFreeSpinId(JsonData data)
        {
            return JsonUtil.GetInt(data, "free_spin_id", 0);
        }

        protected virtual List<IHitLine> GetHitLines(JsonData data)
        {
            // All-line themes parse "hit_lines" as adjacent-symbol wins. Other themes use line
            // parsing with the false flag, while "reverse_hit_line" is parsed with true.
            return SlotsClasses.GetDefault().IsAllLine() ? SpinResultUtil.GetAdjacentHitLine(data["hit_lines"]) : SpinResultUtil.GetHitLine(data["hit_lines"], false);
        }

        ///获取中奖线中最长的那一条的长度
        public int GetLongestHitLine()
        {
            // If HitLines is empty, the result is 0.
            int length = 0;
            for (int i = 0; i < HitLines.Count; i++)
            {
                length = Mathf.Max(length, HitLines[i].GetLineLenth());
            }
            return length;
        }
    }
}
