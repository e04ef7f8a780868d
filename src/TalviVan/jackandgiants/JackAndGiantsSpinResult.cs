/*
 * Parses one spin for this theme and adds the key count from the JSON. Any of the 5 columns filled
 * entirely with ID 14 has those items replaced by ID 16. ItemList is then rebuilt by GetIemList,
 * which turns each column back into IDs and regroups runs of equal IDs into items sized by their
 * symbol's Rows. Results built from an item list carry a key of 0.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsSpinResult : SpinResult
    {
        private int key;
        public JackAndGiantsSpinResult(JsonData data)
            : base(data)
        {
            key = JsonUtil.GetInt(data, "key");
            for (int i = 0; i < 5; i++)
            {
                if (IsFullItemInColumn(i, 14))
                {
                    ReplaceItemsInCol(14, 16, i);
                    // Rebuilt after each replaced column, so the new run of 16s is regrouped.
                    ItemList = GetIemList(ItemList);
                }
            }
        }

        public JackAndGiantsSpinResult(List<List<Item>> itemList)
            : base(itemList)
        {
            key = 0;
        }

        /// <summary>
        /// key is not set here and keeps its default of 0.
        /// </summary>
        public JackAndGiantsSpinResult(
           List<List<Item>> itemList,
           List<IHitLine> hitLines,
           long totalWins,
           int freeSpinCount,
           int chooseFreeSpin)
            : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
        }

        public int Key
        {
            get { return key; }
        }

        private List<List<Item>> GetIemList(List<List<Item>> ItemList)
        {
            List<List<Item>> res = new List<List<Item>>();
            for (int i = 0; i < ItemList.Count; i++)
            {
                int[] columnItems = TransformJArrayToIntArray(ItemList[i]);
                List<Item> item = GetColumnItems(
                columnItems, ThemeConfigPool.GetCurrentConfig().Rows);
                res.Add(item);
            }
            return res;
        }


        public int[] TransformJArrayToIntArray(List<Item> array)
        {
            int[] itemArray = new int[array.Count];
            for (var i = 0; i < array.Count; i++)
            {

                itemArray[i] = array[i].symbol.ItemID;
            }
            return itemArray;
        }
        /// <summary>
        /// Example with rows 3: [7, 16, 16], if ID 7 has Rows 1 and ID 16 Rows 3, gives an item for
        /// 7. Then at row 1 a run of 2 ends on the bottom row, so the 16 item gets OffsetRows 3 - 2
        /// = 1.
        /// </summary>
        public List<Item> GetColumnItems(int[] columnItems, int rows)
        {
            int row = 0;
            var items = new List<Item>();
            while (row < rows)
            {
                if (row >= columnItems.Length)
                {
                    break;
                }
                var symbol = SlotsResourcesLoader.GetSymbol(columnItems[row]);
                var item = new Item(symbol);
                int continousCount = ContinousCount(columnItems, row);
                // Caps a run at the symbol's height, so a longer run is split into several items.
                if (continousCount > symbol.Rows)
                {
                    continousCount = symbol.Rows;
                }
                // Only a run that ends on the last row gets an offset.
                if (row == rows - continousCount)
                {
                    item.OffsetRows = item.symbol.Rows - continousCount;
                }
                row += continousCount;
                items.Add(item);
            }
            return items;
        }
        /// <summary>
        /// Counts the run of equal IDs that starts at row.
        /// </summary>
        private int ContinousCount(int[] columnItems, int row)
        {
            // Counts forward only: [3, 3, 4] from row 0 gives 2, and a lone ID gives 1.
            int count = 1;
            for (; row < columnItems.Length - 1; row++)
            {
                if (columnItems[row] == columnItems[row + 1])
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            return count;
        }
    }
}
