/*
 * Chooses each column's landing sound: the helper's scatter sound, or during a respin wild_land
 * when the column shows any of IDs 1, 12, 13, 14 or 16 and no scatter sound was found.
 */
using System.Collections.Generic;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsRotationUnit : ClassicRotationUnit
    {
        List<int> wildList = new List<int>()
        {
            1,
            12,
            13,
            14,
            16,
        };
        protected override string GetLandSound(SpinResult spinResult)
        {
            string sound = helper.GetScatterSound(spinResult, current_column);
            if (ThemeSession.Instance.IsInRespin())
            {
                foreach (Item item in spinResult.GetItemList(current_column))
                {
                    if (wildList.Contains(item.symbol.ItemID))
                    {
                        // ?? keeps the scatter sound first.
                        sound = sound ?? "wild_land";
                    }
                }
            }

            return sound;
        }
    }
}
