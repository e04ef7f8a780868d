/*
 * Plays the mystery symbol overlays as frame animations. The player is ready only when the
 * rotation controller reports at least one mystery image, and each image is played without
 * recovery. Stop removes the component and has the controller destroy those overlays. Minimum and
 * maximum playing time are both one second.
 */
using System.Collections.Generic;
using TalviVan.fudaole;
using UnityEngine;

namespace TalviVan.fudaole
{
    public class FuDaoLeSpecialFeaturePlayer : SpecialFeaturePlayer
    {
        private const float MIN_PLAYING_TIME = 1f;
        private const float MAX_PLAYING_TIME = 1f;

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
            return 0.5f;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.SpecialItems;
        }

        protected override List<ItemImage> GetAnimationImages()
        {
            return FuDaoLeRotationController.Instance.GetItemImageMystery();
        }

        protected override bool IsReady()
        {
            return GetAnimationImages().Count > 0;
        }

        protected override void PlayAnimation()
        {
            foreach (var itemImage in GetAnimationImages())
            {
                var animation = SymbolAnimationBuilder.BuildFrameAnimation(itemImage);
                animation.SetRecover(false);
                animation.Play(GetAnimationTime(), 0, 1);
                // Added to symbolPlayerList so that base.Stop can reach each running animation.
                symbolPlayerList.Add(animation);
            }
        }

        public override void Stop()
        {
            base.Stop();
            // Unity defers Destroy to the end of the frame, so the next line still runs and
            // removes the overlay images through the controller.
            Destroy(this);
            FuDaoLeRotationController.Instance.DestroyItemImageMystery();
        }
    }
}
