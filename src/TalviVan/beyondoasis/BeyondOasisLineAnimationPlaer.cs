/*
 * Plays win-line symbol animations for this theme. Both the single-line and all-lines passes
 * deduplicate positions, remap them through GetAnimationPosition for the free-spin layout and play
 * each found symbol's animation. Each pass then waits 2.5 seconds of real time, which a paused
 * time scale does not stall.
 */
using EvleRio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisLineAnimationPlaer : LineAnimationPlayer
    {

        private const int ScatterId = 0;
        private const int NvId = 1;

        protected override IEnumerator ShowOneHitLine(IHitLine hitLine, SpinResult spinResult)
        {
            // The cast throws unless GetItems returns a List of Position.
            List<Position> AllPositions = AdjacentHitLine.DuplicateRemoval((List<Position>)hitLine.GetItems());

            foreach (Position position in AllPositions)
            {
                Position animationPosition = GetAnimationPosition(position.Column, position.Row);
                ItemImage item = BeyondOasisClassicRotationController.Instance.GetItemImage(animationPosition.Column, animationPosition.Row);
                if (item != null)
                {
                    ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation(item);

                    if (animation != null)
                    {
                        animation.Play(2f, 0, 1);//只播放1次
                    }
                }
            }
            // The play bar text shows this line while its symbols animate.
            PlayBarUIController.Instance.SetLineText(hitLine);
            yield return new WaitForSecondsRealtime(2.5f);

        }

        /// <summary>
        /// In free spins, columns 1 to 3 all map to column 1, row 0, and column 4 maps to column 2
        /// with its row kept; column 0 and every cell outside free spins keep their position.
        /// Example: a free-spin cell at column 3, row 2 animates the item at column 1, row 0.
        /// </summary>
        private Position GetAnimationPosition(int col, int row)
        {

            if (ThemeSession.Instance.IsFreeSpin())
            {
                if (col > 0 && col < 4)
                {
                    return new Position(1, 0);
                }
                else if (col == 4)
                {
                    return new Position(2, row);
                }
            }
            return new Position(col, row);
        }

        protected override IEnumerator ShowAllHitLine(SpinResult spinResult)
        {

            List<Position> AllPositions = AdjacentHitLine.DuplicateRemoval(GetAllItemPosition());

            foreach (Position position in AllPositions)
            {
                Position animationPosition = GetAnimationPosition(position.Column, position.Row);
                ItemImage item = RotationController.Instance.GetItemImage(animationPosition.Column, animationPosition.Row);

                if (item != null)
                {
                    ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation(item);

                    if (animation != null)
                    {
                        animation.Play(2f, 0, 1);//只播放1次
                    }
                }
            }
            // A null line clears the text for the all-lines pass.
            PlayBarUIController.Instance.SetLineText(null);
            yield return new WaitForSecondsRealtime(2.5f);

        }


        public override void Stop()
        {
            base.Stop();
        }

    }
}
