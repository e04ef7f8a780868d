/*
 * Animates the symbols of selected item ids wherever they appear on winning lines. Play handles
 * the ids from GetSpecialItemIds one at a time. For each id, it collects the positions on
 * aggregated hit lines with that id and starts an animation on every matching reel image at once.
 * It then waits the minimum time and starts adding the win coins. Nothing plays when the id list
 * is empty, and an id with no matching positions is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class SpecialHitLineItemsPlayer : BaseFeaturePlayer
    {
        /// <summary>
        /// This field is not constant, so a subclass can change it, and it sets both the minimum
        /// and the maximum time.
        /// </summary>
        protected float SYMBOL_ANIMATION_TIME = 2f;

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.SpecialItems;
        }

        protected virtual List<int> GetSpecialItemIds()
        {
            return new List<int>();
        }

        protected virtual List<Position> GetHitLineItemPositions(SpinResult spinResult, int itemId)
        {
            var positions = new List<Position>();
            if (spinResult.HitLines == null)
            {
                return positions;
            }
            // Adjacent hit lines are aggregated first. A position that lies on two matching lines
            // is added twice.
            var hitLines = AdjacentHitLine.AggregateHitLines(spinResult.HitLines);
            if (hitLines.Count == 0)
            {
                return positions;
            }
            foreach (var hitLine in hitLines)
            {
                if (hitLine.GetItemID() == itemId)
                {
                    positions.AddRange(hitLine.GetItems());
                }
            }
            return positions;
        }

        protected override bool IsReady()
        {
            return false;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected IEnumerator PlaySymbolAnimation(int itemId)
        {
            var symbolPositions = GetHitLineItemPositions(spinResult, itemId);
            if (symbolPositions.Count < 1)
            {
                yield break;
            }
            var symbol = SlotsResourcesLoader.GetSymbol(itemId);
            yield return StartCoroutine(ShowAnimation(symbolPositions));
        }

        public override IEnumerator Play()
        {
            // An empty id list exits before the spin button or the animation state is touched.
            if (GetSpecialItemIds().Count <= 0)
            {
                yield break;
            }
            startTime = PritaTra.TimeUtils.GetCurrentSeconds();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());

            SlotsSoundPlayer.Instance.Play(GetSoundName());
            foreach (var itemId in GetSpecialItemIds())
            {
                // Ids run in sequence. With two matching ids, each takes about 2 s of real time,
                // because the coin adding is not awaited.
                yield return StartCoroutine(PlaySymbolAnimation(itemId));
            }
        }

        private IEnumerator ShowAnimation(List<Position> itemsPositions)
        {
            foreach (Position pos in itemsPositions)
            {
                ShowItemAnimation(pos.Row, pos.Column, spinResult.GetSymbol(pos));
            }
            yield return new WaitForSecondsRealtime(GetMinimumPlayingTime());
            // GetWinCoins returns 0 here, and the coins are added over the maximum time.
            AddTotalWinCoins.Instance.AddCoins(GetWinCoins(), GetMaximumPlayingTime(), 0f);
        }

        public override long GetWinCoins()
        {
            return 0;
        }

        public virtual void ShowItemAnimation(int row, int column, Symbol symbol)
        {
            // GetItemImage takes the column first, then the row, and missing images are skipped.
            // The animation is started but not tracked, so this player never stops it.
            ItemImage img = RotationController.Instance.GetItemImage(column, row);
            if (img != null)
            {
                ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation(img);
                if (animation != null)
                {
                    animation.Play(GetMinimumPlayingTime(), 0, 1);
                }
            }
        }

        protected override float GetMinimumPlayingTime()
        {
            return SYMBOL_ANIMATION_TIME;
        }
        protected override float GetMaximumPlayingTime()
        {
            return GetMinimumPlayingTime();
        }
    }
}
