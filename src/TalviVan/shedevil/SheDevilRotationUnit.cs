/*
 * After a spin, overlays a fire image (symbol 17) on the result symbols of the first and last reel
 * columns (0 and 4). It does this at every position listed in the spin result's Fire_position and
 * keeps the created overlays in fireAni, which other code reads through GetFireAni.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PritaTra;

namespace TalviVan.shedevil
{
    public class SheDevilRotationUnit : ClassicRotationUnit
    {
        List<ItemImage> fireAni = new List<ItemImage>();


        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            CreateBonus((SheDevilSpinResult)spinResult, symbolList);
        }

        private void CreateBonus(SheDevilSpinResult result, List<ItemImage> symbolList)
        {
            // Columns other than 0 and 4 return without calling the base method and leave fireAni
            // as it was.
            if (current_column != 0 && current_column != 4)
            {
                return;
            }

            List<List<int>> fire_position = result.Fire_position;
            // With no fire positions, the base handling runs. Execution then continues, the loop
            // adds nothing, and fireAni ends up empty.
            if (fire_position.Count == 0)
            {
                base.DoSomeThingWithResultSymbols(result, symbolList);
            }

            this.fireAni = new List<ItemImage>();
            foreach (List<int> position in fire_position)
            {
                // Each position is [row, column]: j indexes symbolList (the row) and i is compared
                // against this unit's column.
                int j = position[0];
                int i = position[1];
                if (i == current_column)
                {
                    Symbol symbol = SlotsResourcesLoader.GetSymbol(17);
                    Item item = new Item(symbol);
                    // The fire image is parented to the symbol's image, centred on it and set as
                    // the last sibling so it draws above the symbol's other children.
                    Image image = GameObject.Instantiate(SlotsPrefabs.image, symbolList[j].Image.transform);
                    image.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
                    image.SetNativeSize();
                    image.transform.localPosition = Vector3.zero;
                    image.transform.localScale = new Vector3(1, 1, 1);
                    image.name = "fire" + j;
                    image.transform.SetAsLastSibling();
                    this.fireAni.Add(new ItemImage(item, image, current_column, j));
                }
            }
        }

        public List<ItemImage> GetFireAni()
        {
            return this.fireAni;
        }
    }
}
