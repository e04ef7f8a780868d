/*
 * Customises a reel column for this theme. During free spins, column 4 builds a full-column symbol
 * group instead of a random one. When result symbols are placed in column 4, a fireball image
 * named "Fire" is added to each cell listed in fireList. The UI logic controllers look these
 * images up by that name. When the column stops, symbols with ItemID 0 to 3 are moved into the
 * TopViewPort front layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.peachtreasures
{
    public class PeachTreasuresRotationUnit : ClassicRotationUnit
    {
        protected override List<ItemImage> CreateRandomSymbolGroup(GameObject panel)
        {
            if (ThemeSession.Instance.IsFreeSpin() && current_column == 4)
            {
                return CreatSymbolGroupFullColum(panel, 1);
            }
            return base.CreateRandomSymbolGroup(panel);
        }

        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            // This cast requires a PeachTreasuresSpinResult, so any other result type throws.
            PeachTreasuresSpinResult peSpinResult = (PeachTreasuresSpinResult)spinResult;
            if (peSpinResult.fireList == null)
            {
                return;
            }
            if (current_column != 4)
            {
                return;
            }
            for (int i = 0; i < peSpinResult.fireList.Count; i++)
            {
                // fireList entries are 1-based rows, for example [1,3] puts fireballs on rows 0
                // and 2.
                int index = peSpinResult.fireList[i] - 1;
                Image FireBallImage = (Image)Object.Instantiate(SlotsPrefabs.image, symbolList[index].Image.transform);
                FireBallImage.sprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/fire_ball");
                FireBallImage.SetNativeSize();
                // The fire is placed 106 units right of the cell's centre, at unit scale.
                FireBallImage.transform.localPosition = new Vector3(106, 0, 0);
                FireBallImage.transform.localScale = new Vector3(1, 1, 1);
                FireBallImage.name = "Fire";
            }
        }

        /// <summary>
        /// The base stop runs first, so ResultItemImageList holds the final symbols.
        /// </summary>
        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            TopViewPort tp = Object.FindObjectOfType<TopViewPort>();
            foreach (ItemImage i in ResultItemImageList)
            {
                if (i.Item.symbol.ItemID >= 0 && i.Item.symbol.ItemID <= 3)
                {
                    tp.PopIntoFrontEnd(i);
                }
            }
        }
    }
}
