/*
 * Plays the win presentation for each distinct cell on the hit lines, then holds the coroutine for
 * 2.5 seconds. Cells whose ID is in wildList first get a light overlay: light_harp_3 for IDs 14
 * and 16, light_wild_3 otherwise. Every found symbol then plays its own animation, built as a
 * frame animation for ID 14. A multiplier image at the same cell, if any, animates as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsLineAnimationPlayer : LineAnimationPlayer
    {
        private List<int> wildList = new List<int>
        {
            1, 12, 13, 14,16
        };
        private int wild_harp_small = 14;
        private int wild_harp = 16;

        protected override IEnumerator ShowAllHitLine(SpinResult spinResult)
        {
            // Duplicate removal keeps a cell that lies on several lines from being animated more
            // than once.
            List<Position> AllPositions = AdjacentHitLine.DuplicateRemoval(GetAllItemPosition());
            foreach (var pos in AllPositions)
            {
                var itemImage = RotationController.Instance.GetItemImage(pos.Column, pos.Row);
                if(itemImage != null)
                {
                    if (wildList.Contains(itemImage.Item.symbol.ItemID))
                    {
                        string lightName = "light_wild_3";
                        if (itemImage.Item.symbol.ItemID == wild_harp_small || itemImage.Item.symbol.ItemID == wild_harp )
                        {
                            lightName = "light_harp_3";
                        }
                        // Parenting the light to the symbol keeps it on the symbol; SetNativeSize
                        // then sizes it to its sprite.
                        Image lightImage = GameObject.Instantiate(SlotsPrefabs.image, itemImage.Image.transform);
                        lightImage.name = "light";
                        lightImage.SetNativeSize();
                        var lightAni = SymbolAnimationBuilder.BuildFrameAnimation(lightImage, lightName);
                        lightAni.SetRecover(false);
                        lightAni.Play(3f, 0, 1);
                    }
                    ISymbolAnimation symbolAni;
                    if (itemImage.Item.symbol.ItemID == wild_harp_small)
                    {
                        Debug.Log("66666666666666666666");
                        symbolAni = SymbolAnimationBuilder.BuildFrameAnimation(itemImage);
                        ((FrameAnimation)symbolAni).SetRecover(false);
                    }
                    else
                    {
                        symbolAni = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                    }
                    if (symbolAni != null)
                    {
                        if (itemImage.Item.symbol.ItemID == wild_harp_small) 
                        {
                            ((FrameAnimation)symbolAni).SetRecover(false);
                        }
                        symbolAni.Play(2f, 0, 1);
                    }
                }
                // Checked even when no symbol image is found at the cell.
                var multiplierImage = RotationController.Instance.GetMultiplierItemImage(pos.Column, pos.Row);
                if (multiplierImage != null)
                {
                    var symbolAni = SymbolAnimationBuilder.BuildSymbolAnimation(multiplierImage);
                    if (symbolAni != null) symbolAni.Play(2f, 0, 1);
                }
            }
            // A real-time wait ignores Time.timeScale; its 2.5 seconds outlast the 2-second plays
            // above.
            yield return new WaitForSecondsRealtime(2.5f);
        }
    }
}
