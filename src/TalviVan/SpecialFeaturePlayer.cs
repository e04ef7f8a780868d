/*
 * Plays symbol animations for a special feature on images that a subclass supplies through
 * GetAnimationImages. The minimum, maximum and animation times are all zero, there is no sound,
 * and the readiness check returns false. Each animation built is started once and kept in a list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class SpecialFeaturePlayer : BaseFeaturePlayer
    {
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
            return 0f;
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
            foreach (ItemImage img in GetAnimationImages())
            {
                ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation(img);
                if (animation != null)
                {
                    // The length passed to each animation comes from GetAnimationTime, which is 0
                    // here.
                    animation.Play(GetAnimationTime(), 0, 1);
                    symbolPlayerList.Add(animation);
                }
            }
        }

        public override void Stop()
        {
            // The list is cleared without calling Stop on its entries.
            symbolPlayerList.Clear();
            base.Stop();
        }
    }
}
