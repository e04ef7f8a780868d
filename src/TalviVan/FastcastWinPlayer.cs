/*
 * A special-feature player with zero playing times whose IsReady returns false, so the inherited
 * Play ends at its readiness check unless a subclass overrides IsReady. When it does run,
 * PlayAnimation starts one symbol animation for each image returned by GetAnimationImages.
 */
using System.Collections.Generic;

namespace TalviVan
{
    public class FastcastWinPlayer : BaseFeaturePlayer
    {
        /// <summary>
        /// These constants hide the inherited MIN_PLAYING_TIME and MAX_PLAYING_TIME properties
        /// inside this class; the getters below return them.
        /// </summary>
        private const float MIN_PLAYING_TIME = 0f;
        private const float MAX_PLAYING_TIME = 0f;
        protected List<ISymbolAnimation> symbolPlayerList = new List<ISymbolAnimation>();

        protected override float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected override float GetMaximumPlayingTime()
        {
            return MAX_PLAYING_TIME;
        }

        protected override float GetAnimationTime()
        {
            return MAX_PLAYING_TIME;
        }
        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.SpecialFeature;
        }

        protected override bool IsReady()
        {
            return false;
        }

        protected virtual List<ItemImage> GetAnimationImages()
        {
            return null;
        }

        protected override void PlayAnimation()
        {
            foreach (ItemImage itemImage in GetAnimationImages())
            {
                var symbolPlayer = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                if (symbolPlayer != null)
                {
                    // Passes 1 as the last argument, where FreeSpinHitPlayer passes
                    // GetLoopPlayTimes.
                    symbolPlayer.Play(GetAnimationTime(), 0.0f, 1);
                    symbolPlayerList.Add(symbolPlayer);
                }
            }
        }

        public override void Stop()
        {
            // Only drops the references; unlike FreeSpinHitPlayer, it does not call Stop on each
            // symbol animation.
            symbolPlayerList.Clear();
            base.Stop();
        }
    }
}
