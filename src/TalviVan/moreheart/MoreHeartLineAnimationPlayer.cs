/*
 * Plays the theme's hit-line animations. For one line, or for all hit positions, it plays each
 * symbol's animation, updates the play bar's line text and waits 2.5 s of real time. In free
 * spins, GetAnimationPosition sends any position in columns 1 to 3 to the merged symbol at column
 * 2, row 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.moreheart
{
    public class MoreHeartLineAnimationPlayer : LineAnimationPlayer
    {
        protected override System.Collections.IEnumerator ShowOneHitLine(IHitLine hitLine, SpinResult spinResult)
        {
            // Duplicate positions are removed before mapping. Cells with no image or no animation
            // are skipped.
            List<Position> AllPositions = AdjacentHitLine.DuplicateRemoval((List<Position>)hitLine.GetItems());
            foreach (Position pos in AllPositions)
            {
                Position ap = GetAnimationPosition(pos.Column, pos.Row);
                ItemImage symbol = RotationController.Instance.GetItemImage(ap.Column, ap.Row);
                if (symbol != null)
                {
                    ISymbolAnimation anim = SymbolAnimationBuilder.BuildSymbolAnimation(symbol);
                    if (anim != null)
                    {
                        anim.Play(2f, 0f, 1);
                    }
                }
            }

            PlayBarUIController.Instance.SetLineText(hitLine);
            // WaitForSecondsRealtime ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(2.5f);
        }
        private Position GetAnimationPosition(int col, int row)
        {
            // For example, in free spins (3, 1) maps to (2, 0), while (0, 1) and (4, 2) stay
            // unchanged.
            if (ThemeSession.Instance.IsFreeSpin() && col > 0 && col < 4)
            {
                return new Position(2, 0);
            }

            return new Position(col, row);
        }

        protected override System.Collections.IEnumerator ShowAllHitLine(SpinResult spinResult)
        {
            List<Position> AllPositions = AdjacentHitLine.DuplicateRemoval(GetAllItemPosition());
            foreach (Position pos in AllPositions)
            {
                Position ap = GetAnimationPosition(pos.Column, pos.Row);
                ItemImage symbol = RotationController.Instance.GetItemImage(ap.Column, ap.Row);
                if (symbol != null)
                {
                    ISymbolAnimation anim = SymbolAnimationBuilder.BuildSymbolAnimation(symbol);
                    if (anim != null)
                    {
                        anim.Play(2f, 0f, 1);
                    }
                }
            }
            // The line text is null for the all-lines display.
            PlayBarUIController.Instance.SetLineText(null);
            yield return new WaitForSecondsRealtime(2.5f);
        }
    }
}
