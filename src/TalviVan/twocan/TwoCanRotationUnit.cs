/*
 * During free spins, puts the original symbol sprites back on the cells the spin result lists as
 * wild positions, before the base class handles the symbols. TwoCanSpinResult sets those cells to
 * symbol 1 in its item list and stores each replaced ID in originID in wild_positions order, so
 * index i gives the ID for position i. The base method runs in every case, including after a
 * logged error.
 */
using System.Collections.Generic;
using UnityEngine;
namespace TalviVan.twocan
{
    public class TwoCanRotationUnit : ClassicRotationUnit {
        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            try
            {
                if (ThemeSession.Instance.IsFreeSpin())
                {
                    TwoCanSpinResult twoCanSpinResult = (TwoCanSpinResult)spinResult;
                    if(twoCanSpinResult.wild_positions.Count < 1)
                    {
                        return;
                    }
                    // For each position the whole symbol list is scanned, and every image with a
                    // matching Column and Row gets the sprite.
                    for (int i = 0; i < twoCanSpinResult.wild_positions.Count; i++)
                    {
                        foreach (ItemImage itemImage in symbolList)
                        {
                            if (itemImage.Column == twoCanSpinResult.wild_positions[i].Column && itemImage.Row == twoCanSpinResult.wild_positions[i].Row)
                            {
                                // One-digit IDs are zero-padded; e.g. 7 gives symbol_07, while 12
                                // gives symbol_12.
                                if (twoCanSpinResult.originID[i].ToString().Length < 2)
                                {
                                    itemImage.Image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/symbol/symbol_0" + twoCanSpinResult.originID[i].ToString());
                                }
                                else
                                {
                                    itemImage.Image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/symbol/symbol_" + twoCanSpinResult.originID[i].ToString());
                                }
                            }
                        }
                    }
                }
            }catch(System.Exception e)
            {
                Debug.LogError(e);
                Debug.LogError("替换wild出错");
            }
            base.DoSomeThingWithResultSymbols(spinResult, symbolList);
        }
    }
}
