/*
 * Generates spin results and reel columns from random symbol choices instead of parsed data. Each
 * symbol is drawn through GetItemId, which starts from the loaded theme's full symbol list,
 * removes the ids listed for that column and picks an index through RandomItemID. RandomItemID
 * keeps static state across all calls to avoid repeating recent indexes, so each result depends on
 * the order of earlier draws. Column builders add symbols until the row count is covered, counting
 * a tall symbol as its rows minus its offset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
namespace TalviVan
{
    class SpinResultBuilder
    {
        public static SpinResult BuildSpinResult(int column, int row,int[][] itemIds)
        {
            var hitLines = new List<IHitLine> { new HitLine(1, 2, 5, 1, 1) };
            var itemList = new List<List<Item>>();

			for (var i = 0; i < column; i++)
            {
                itemList.Add(RandomResult(i, row, itemIds));
            }

            int promoteResult;

            // Range(0, 10) yields 0 to 9, so 8 of 10 draws (2 to 9) give 0 and the other 2 give 2.
            if (UnityEngine.Random.Range(0, 10) > 1)
                promoteResult = 0;
            else
                promoteResult = 2;

            return new SpinResult(itemList, hitLines, 200, promoteResult, 0);
        }

		public static SpinResultList BuildSpinResultList(int column, int row, int[][] itemIds)
        {
            var triggerFreeSpin = 2;
            var spinResultList = new List<SpinResult>();

            // The loop runs for 0, 1 and 2, so three results are built for a triggerFreeSpin value
            // of 2.
            for (int i = 0; i <= triggerFreeSpin; i ++)
            spinResultList.Add(BuildSpinResult(column, row, itemIds));

            return new SpinResultList(spinResultList, triggerFreeSpin);
        }	

        public static List<Item> RandomResult(int col, int rows, int[][] itemIds)
        {
            var items = new List<Item>();

            for (var row = 0; row < rows;)
            {     
                // itemIds[col] is passed as the exclusion list, so the ids it holds are the ones
                // this column can never show.
                var itemId = GetItemId(itemIds[col]);

                var item = new Item(SlotsResourcesLoader.GetSymbol(itemId));

                // A tall symbol that opens the column counts all its rows; when the last symbol is
                // tall, row can end past rows.
                if (item.symbol.Rows > 1 && items.Count == 0)
                    item.OffsetRows = 0;

                row += item.symbol.Rows - item.OffsetRows;
                items.Add(item);
            }

            return items;
        }

        public static List<Item> RandomColumn(int col, int rows)
        {
            var exclude_itemIds = new Dictionary<int, int>();
            if (ThemeConfigPool.GetCurrentConfig().rotation.SingleSymbols != null)
            {
                foreach (var item_id in ThemeConfigPool.GetCurrentConfig().rotation.SingleSymbols)
                {
                    exclude_itemIds.Add(item_id, 0);
                }
            }

            var items = new List<Item>();

            int[][] itemIds = ThemeConfigPool.GetCurrentConfig().rotation.Symbols;

            for (int row = 0; row < rows;)
            {
                var itemId = GetItemId(itemIds[col]);

                // Each single symbol can appear once per column. Its first draw raises its count
                // from 0 to 1, and a later draw of it triggers redraws until the id is not any
                // single symbol.
                if (exclude_itemIds.ContainsKey(itemId))
                {
                    if (exclude_itemIds[itemId] > 0)
                    {
                        while (exclude_itemIds.ContainsKey(itemId))
                        {
                            itemId = GetItemId(itemIds[col]);
                        }
                    }
                    else
                    {
                        exclude_itemIds[itemId]++;
                    }
                }

                var item = new Item(SlotsResourcesLoader.GetSymbol(itemId));

                // This is true only when rows is 1 and the column is still empty.
                if (items.Count == rows - 1 && items.Count == 0)
                    item.OffsetRows = 0;

                // In about one draw in ten, a symbol that is not a single symbol is repeated until
                // the column is full.
                if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.9f && !exclude_itemIds.ContainsKey(item.symbol.ItemID))
                {
                    while (row < rows)
                    {
                        row += item.symbol.Rows - item.OffsetRows;
                        items.Add(item);
                    }
                    } else {
                    row += item.symbol.Rows - item.OffsetRows;
                    items.Add(item);
                }
            }

            return items;
        }

        public static Item RandomItem(int col)
        {
            var exclude_itemIds = new Dictionary<int, int>();
            if (ThemeConfigPool.GetCurrentConfig().rotation.SingleSymbols != null)
            {
                foreach (var item_id in ThemeConfigPool.GetCurrentConfig().rotation.SingleSymbols)
                {
                    exclude_itemIds.Add(item_id, 0);
                }
            }

            // rotation.Symbols[col] lists the ids that this column excludes from the draw.
            int[][] itemIds = ThemeConfigPool.GetCurrentConfig().rotation.Symbols;

            var itemId = GetItemId(itemIds[col]);

            var item = new Item(SlotsResourcesLoader.GetSymbol(itemId));

            return item;
        }

        public static List<int> InitItemIds(int count)
        {
            var item_id_list = new List<int>();

            for (int i = 0; i < count; i ++)
            {
                item_id_list.Add(i);
            }
            return item_id_list;
        }

        /// <summary>
        /// These hold indexes into the candidate list, not symbol ids, and are shared by every
        /// column and every call.
        /// </summary>
        static int last_last_id = 0;

        static int last_id;
        static int repate_count;

        private static int GetItemId(int[] exclude_itemIds)
        {

            List<Symbol> symbols = null;
            if (SlotsResourcesLoader.ThemeResourcesLoader != null)
            {
                symbols = SlotsResourcesLoader.ThemeResourcesLoader.GetSymbolList();
            }

            var items = new List<int>();
            foreach (Symbol symbol in symbols)
            {
                items.Add(symbol.ItemID);
            }

            if (exclude_itemIds != null)
            {
                for (int num = 0; num < exclude_itemIds.Length; num++)
                {
                    var item = exclude_itemIds[num];

                    // List.Remove drops only the first match and ignores ids that are not present.
                    items.Remove(item);
                }
            }

            int random = RandomItemID(items);

            // The index refers to items after any removals that RandomItemID made to it.
            return items[random];
        }

        private static int RandomItemID(List<int> item_id_list)
        {
            int id = UnityEngine.Random.Range(0, item_id_list.Count);

            if (repate_count > 0)
            {
                id = last_id;
            }
            else
            {

                // When the last index repeats, that entry is removed and a new index is drawn from
                // the shorter list. For example, with [10,11,12,13], last_id 1 and a draw of 1,
                // the list becomes [10,12,13] and the new index is 0 to 2; last_id changes only
                // here.
                if (id == last_id && item_id_list.Count > 1)
                {
                    item_id_list.RemoveAt(last_id);
                    id = UnityEngine.Random.Range(0, item_id_list.Count);
                    last_id = id;
                }

                // Applies the same check against the index before last, on the list that may
                // already be shortened.
                if (id == last_last_id && item_id_list.Count > 1)
                {
                    item_id_list.RemoveAt(last_last_id);
                    id = UnityEngine.Random.Range(0, item_id_list.Count);
                    last_last_id = id;
                }
            }

            return id;
        }



        public static List<List<Item>> SimulatedResult(int column, int rows)
        {
            var itemList = new List<List<Item>>();
            for (int col = 0; col < column; col ++)
            {
                var items = new List<Item>();

                // Column col shows itemIds[col] in every row, so at most six columns are supported
                // and a seventh indexes past the array.
                var itemIds = new int[] { 5, 6, 7, 8, 9, 10};
                for (int row = 0; row < rows; row ++)
                {
                    var itemId = itemIds[col];

                    var item = new Item(SlotsResourcesLoader.GetSymbol(itemId));

                    items.Add(item);

                }

                itemList.Add(items);
            }

            return itemList;
        }
    }
}
