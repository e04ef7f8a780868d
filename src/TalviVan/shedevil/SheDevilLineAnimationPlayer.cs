/*
 * Shows each SheDevil hit line for 2.5 real seconds. Cells of the line are animated one by one,
 * each with its multiplier image. A cell in a respin-fixed column instead animates every cell of
 * every fixed column. The line text is then set on the play bar.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
namespace TalviVan.shedevil
{
    public class SheDevilLineAnimationplayer : LineAnimationPlayer
    {
        protected override IEnumerator ShowOneHitLine(IHitLine hitLine, SpinResult spinResult)
        {
            // Computed once per line with the same rule as
            // SheDevilController.GetFixedRotationGroups, so it is empty outside a respin.
            HashSet<int> ReSpinFixedGroup = GetFixedRotationGroups(spinResult);
            foreach (Position position in hitLine.GetItems())
            {
                if (ReSpinFixedGroup.Contains(position.Column))
                {
                    foreach (int col in ReSpinFixedGroup)
                    {
                        // Row indices run from 0 to Rows - 1; GetItemImage may return null, and
                        // such cells are skipped.
                        for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Rows; i++)
                        {
                            ItemImage itemImage = RotationController.Instance.GetItemImage(col, i);
                            if (itemImage != null)
                            {
                                var animation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                                if (animation != null) animation.Play(0.5f * 4.0f, 0.0f, 1);
                            }
                        }
                    }
                    // The cell's own and multiplier animations are skipped; the fixed columns
                    // already cover it.
                    continue;
                }
                ItemImage image = RotationController.Instance.GetItemImage(position);
                if (image != null)
                {
                    ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation(image);
                    // Each Play gets 0.5f * 4.0f, that is 2.0, as its first argument, which is
                    // below the 2.5 second wait at the end.
                    if (animation != null) animation.Play(0.5f * 4.0f, 0.0f, 1);
                }
                ItemImage multiImage = RotationController.Instance.GetMultiplierItemImage(position.Column, position.Row);
                if (multiImage != null)
                {
                    // Multiplier images use a frame animation, not the symbol animation.
                    ISymbolAnimation animation = SymbolAnimationBuilder.BuildFrameAnimation(multiImage);
                    if (animation != null) animation.Play(0.5f * 4.0f, 0.0f, 1);
                }
            }
            PlayBarUIController.Instance.SetLineText(hitLine);
            yield return new WaitForSecondsRealtime(2.5f);
        }
        protected HashSet<int> GetFixedRotationGroups(SpinResult result)
        {
            HashSet<int> rotationGroups = new HashSet<int>();
            if (ThemeSession.Instance.IsInRespin() || ThemeSession.Instance.ReSpinLeft > 0)
            {
                for (int j = 0; j < ThemeConfigPool.GetCurrentConfig().Columns; j++)
                {
                    bool isFixed = true;
                    foreach (Item item in result.GetItemList(j))
                    {
                        if (item.symbol.ItemID != 1)
                        {
                            isFixed = false;
                        }
                    }
                    Debug.Log("column" + j + "IsFixed :  " + isFixed);
                    if (isFixed)
                    {
                        rotationGroups.Add(j);
                    }
                }
            }
            return rotationGroups;
        }
    }
}
