/*
 * Bonus animation player for sun and moon that runs when the spin result has any bonus positions.
 * It takes the bonus overlays from the rotation controller and plays a one-second frame animation
 * on each, with recover turned off. On Stop it destroys those overlays through the controller. The
 * sound name is "pyramid" and the animation state is SpecialFeature.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.sunandmoon
{
    /// <summary>
    /// Bonus动画播放器
    /// </summary>
    public class SunAndMoonSpecialFeaturePlayer : SpecialFeaturePlayer
    {
        const float MIN_PLAYING_TIME = 1f;

        protected override float GetMinimumPlayingTime()
        {
            // The minimum and maximum both come to 1.5 s, half a second longer than the 1 s
            // animation.
            return MIN_PLAYING_TIME + 0.5f;
        }

        protected override float GetMaximumPlayingTime()
        {
            return GetMinimumPlayingTime();
        }

        protected override float GetAnimationTime()
        {
            return MIN_PLAYING_TIME;
        }


        protected override string GetSoundName()
        {
            return "pyramid";
        }
        protected override AnimationState GetAnimationState()
        {
            return AnimationState.SpecialFeature;
        }

        protected override List<ItemImage> GetAnimationImages()
        {
            return SunAndMoonRotationController.Instance.GetItemImagePyramid();
        }

        protected override bool IsReady()
        {
            SunAndMoonSpinResult result = (SunAndMoonSpinResult)spinResult;
            // The cast throws unless the result is a SunAndMoonSpinResult.
            return !(result.bonus_positions.Count == 0);
        }

        protected override void PlayAnimation()
        {
            foreach (ItemImage item in GetAnimationImages())
            {
                FrameAnimation ani = SymbolAnimationBuilder.BuildFrameAnimation(item);
                ani.SetRecover(false);
                ani.Play(GetAnimationTime(), 0, 1);
                symbolPlayerList.Add(ani);
            }
        }
        public override void Stop()
        {
            // The base stop runs before the overlays are destroyed.
            base.Stop();
            SunAndMoonRotationController.Instance.DestroyItemImagePyramid();
        }
    }
}
