/*
 * Reel column unit for this theme. It overrides the result-symbol hook with an empty body, so the
 * base handling does not run when this reel's results arrive. It has a CreateBonus routine that
 * overlays the fire symbol (ID 17) on fire positions in columns 0 and 4. It picks a "wild_N"
 * landing sound for middle columns filled with symbol 1 when the base gives none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 转轮单体
    /// </summary>
    public class SheDevilFastRotationUnit : ClassicRotationUnit
    {
        /// <summary>
        /// Holds the overlay images built by the latest CreateBonus call for this column; each call
        /// replaces the list.
        /// </summary>
        List<ItemImage> fireAni = new List<ItemImage>();
        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
        }

        void CreateBonus(SheDevilFastSpinResult result, List<ItemImage> symbolList)
        {
            // Only the outer columns 0 and 4 take fire overlays.
            if (current_column != 0 && current_column != 4 )
            {
                return;
            }
            List<List<int>> Fire_positions = result.Fire_position;
            // With no fire positions, the base handling runs and the loop below adds nothing.
            if(Fire_positions.Count == 0)
            {
                base.DoSomeThingWithResultSymbols(result, symbolList);
            }
            fireAni = new List<ItemImage>();
            foreach (List<int> pos in Fire_positions)
            {
                int row = pos[0];
                int col = pos[1];
                if (col == current_column)
                {
                    var symbol = SlotsResourcesLoader.GetSymbol(17);
                    var item = new Item(symbol);

                    // The overlay is parented to the symbol image at that row, centred at scale 1
                    // and made last sibling so it draws on top.
                    var image = Instantiate(SlotsPrefabs.image, symbolList[row].Image.transform);
                    image.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
                    image.SetNativeSize();
                    image.transform.localPosition = Vector3.zero;
                    image.transform.localScale = new Vector3(1, 1, 1);
                    image.name = "fire" + row;
                    image.transform.SetAsLastSibling();

                    fireAni.Add(new ItemImage(item, image, current_column, row));
                }
            }

        }

        protected override string GetLandSound(SpinResult spinResult)
        {
            string sound = base.GetLandSound(spinResult);

            // Applies only to columns 1 to 3 that are fully symbol 1, and keeps any base sound.
            // Example: column index 2 with no base sound gives "wild_3".
            if (spinResult.IsFullItemInColumn(current_column, 1) && current_column > 0 && current_column < 4)
            {
                sound = sound == null ? ("wild_" + (current_column + 1)) : sound;
            }
            return sound;
        }

    }

}
