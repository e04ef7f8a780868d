/*
 * A spin result that also carries fire positions. Fire positions are parsed from the
 * "fire_position" JSON array of [row, column] pairs. The symbol at each position is swapped for
 * the symbol whose ID is 6 higher, and the item list is changed in place.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan.shedevil
{
    public class SheDevilSpinResult : SpinResult
    {
        public List<List<int>> Fire_position { get; private set; }

        public SheDevilSpinResult(JsonData data) : base(data)
        {
            // Fire_position has to be set first, because SpinReplaceFG reads it.
            this.Fire_position = GetFirePosition(data["fire_position"]);
            this.ItemList = SpinReplaceFG(ItemList);
        }

        public SheDevilSpinResult(List<List<Item>> itemList) : base(itemList)
        {
            // Built from an item list alone, the result gets an empty fire list, so column and
            // speed-up checks see no fire.
            Fire_position = new List<List<int>>();
        }
        public SheDevilSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, long totalWins, int freeSpinCount, int chooseFreeSpin) : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {

        }

        /// <summary>
        /// Each entry's first two elements are read through ToString and int.Parse, and any extra
        /// elements are ignored. A null input yields an empty list; a non-numeric value throws.
        /// </summary>
        private List<List<int>> GetFirePosition(JsonData fireposition)
        {
            List<List<int>> list = new List<List<int>>();
            if (fireposition == null)
            {
                return list;
            }
            for (int i = 0; i < fireposition.Count; i++)
            {
                JsonData jsonData = fireposition[i];
                List<int> position = new List<int>
                {
                    int.Parse(jsonData[0].ToString()),
                    int.Parse(jsonData[1].ToString())
                };
                list.Add(position);
            }
            return list;
        }

        private List<List<Item>> SpinReplaceFG(List<List<Item>> itemList)
        {
            if (Fire_position.Count == 0)
            {
                return itemList;
            }
            else
            {
                // Aliases the input rather than copying it, so the replacement changes the
                // caller's list too.
                List<List<Item>> ItemList = itemList;
                foreach (List<int> position in Fire_position)
                {
                    int j = position[0];
                    int i = position[1];
                    // The list is indexed [column][row]. For example, fire at [2, 0] over an item
                    // with ID 5 replaces column 0, row 2 with symbol ID 11.
                    Symbol firehero_symbol = SlotsResourcesLoader.GetSymbol(ItemList[i][j].symbol.ItemID + 6);
                    ItemList[i][j] = new Item(firehero_symbol);
                }
                return ItemList;
            }
        }
    }
}
