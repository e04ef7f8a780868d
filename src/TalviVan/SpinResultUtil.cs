/*
 * Turns JSON spin data into hit lines and reel columns. Hit lines are built directly from arrays
 * of numbers or by the adjacent and any-position builders, and each method returns them as a list
 * of IHitLine. Reel columns are rebuilt from per-row symbol ids by merging each run of one id into
 * a single item sized by the symbol's height. A tall symbol cut off at the bottom gets an offset.
 * Fastcash holds fast-cash layout values read from JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace TalviVan
{
    class SpinResultUtil
    {

        public static List<IHitLine> GetHitLine(JsonData hitLine,bool IsReverse)
        {
            var lines = new List<IHitLine>();
            
            for(var i = 0; i < hitLine.Count; i ++)
            {
                var line = hitLine[i];
                var multiple = 1;
                // Each line array holds at least four numbers, which go to HitLine in order; a
                // fifth, when present, replaces the default multiple of 1.
                if (line.Count == 5)
                {
                    multiple = (int)line[4];
                }
                HitLine hitline;

                // Reverse lines pass an extra true to HitLine and otherwise use the same
                // arguments.
                if (IsReverse)
                {
                    hitline = new HitLine((int)line[0], (int)line[1], (int)line[2], ((float)(long)line[3]), multiple,true);
                }
                else
                {
				    hitline = new HitLine((int)line[0], (int)line[1], (int)line[2], ((float)(long)line[3]), multiple);
				}
				lines.Add(hitline);
            }
            return lines;
        }

		public static List<IHitLine> GetAdjacentHitLine(JsonData hitLine)
		{
			var lines = new List<IHitLine>();

			// The builder's results are copied into a List<IHitLine> so that all three hit-line
			// methods return the same list type.
			var adjacentHitLines = AdjacentHitLine.BuildAdjacentHitLines(hitLine);

			foreach (var adjacentHitLine in adjacentHitLines)
			{
				lines.Add(adjacentHitLine);
			}
			return lines;
		}

		public static List<IHitLine> GetAnyPositionHitLine(SpinResult spinResult, List<int> itemIDs) {
			var lines = new List<IHitLine>();

			var anyPositionHitLines = AnyPositionHitLine.BuildAnyPositionHitLines(spinResult,itemIDs);

			foreach (var anyPositionHitLine in anyPositionHitLines) {
				lines.Add(anyPositionHitLine);
			}
			return lines;
		}

		/// <summary>
		/// Counts the run of equal neighbours that begins at row and stops at the first different
		/// item; for [3,3,5,3,3] from row 0 it gives 2.
		/// </summary>
		static int ContinousCount(int[] columnItems, int row)
        {
            int count = 1;
            for (; row < columnItems.Length - 1; row ++)
            {
                if (columnItems[row] == columnItems[row+1])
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

		public static List<List<Item>> GetSpinItems(JsonData itemArray)
		{
			var itemList = new List<List<Item>>();

			for (var columnIndex = 0; columnIndex < itemArray.Count; columnIndex++)
			{
				var columnItemArray = itemArray[columnIndex];
				var intArray = JsonUtil.TransformJArrayToIntArray(columnItemArray);

				// Each column uses the row count from the current theme's config, not the length
				// of its JSON array.
				var columnItems = GetColumnItems(intArray, ThemeConfigPool.GetCurrentConfig().Rows);

				itemList.Add(columnItems);
			}
			return itemList;
		}

        public static List<Item> GetColumnItems(int[] columnItems, int rows)
        {
			int row = 0;
			var items = new List<Item>();

			while (row < rows)
			{
				var symbol = SlotsResourcesLoader.GetSymbol(columnItems[row]);

				var item = new Item(symbol);

				int count = ContinousCount(columnItems, row); //The number of identical items in a column

				if (count > symbol.Rows)
					count = symbol.Rows; //sometime count is bigger than rows because of ImageRandom

				// Only a run that ends on the last row gets an offset. With 3 rows, ids [4,7,7]
				// and symbol 7 three rows tall, the run of two starts at row 1 = 3-2, so
				// OffsetRows is 3-2 = 1.
				if (row == rows - count)
				{
					item.OffsetRows = item.symbol.Rows - count;
				}

				// Skipping the whole run makes the next pass start at the first different id, or
				// right after the capped count when a run is longer than the symbol.
				row += count;
				items.Add(item);
			}
            return items;
        }
    }

    /**
 	 * {"col":0,"row":0,"result_row":3, "offset_x":0.3, "offset_y":-1.35, "view_weight":197, "view_height":194, "row_height":186, "interval_row":0.036}
 	 */
    public class Fastcash
    {

        public Fastcash(JsonData data)
        {
			// Null data leaves every property at its default: zero values and a zero vector.
			if (data == null)
			{
				return;
			}

            col = JsonUtil.GetInt(data, "col");
			row = JsonUtil.GetInt(data, "row");
			result_row = JsonUtil.GetInt(data, "result_row");
            offset_x = JsonUtil.GetFloat(data, "offset_x");
            offset_y = JsonUtil.GetFloat(data, "offset_y");

			// offset_position combines the two offsets with z at 0.
			offset_position = new Vector3(offset_x, offset_y, 0);

			view_weight = JsonUtil.GetInt(data, "view_weight");
			view_height = JsonUtil.GetInt(data, "view_height");
			row_height = JsonUtil.GetInt(data, "row_height");
			interval_row = JsonUtil.GetFloat(data, "interval_row");
        }

		public int col { get; private set; }
		public int row { get; private set; }
		public int result_row { get; private set; }
		public float offset_x { get; private set; }
		public float offset_y { get; private set; }
		public Vector3 offset_position { get; private set; }
		public int view_weight { get; private set; }
        public int view_height { get; private set; }
        public int row_height { get; private set; }
		public float interval_row { get; private set; }
	}
}
