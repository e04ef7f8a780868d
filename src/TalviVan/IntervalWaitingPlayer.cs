/*
 * A silent pause in the animation chain that plays no sound or animation. After the base 0.5 s
 * lead-in and the spin button unlock, it waits maxWaitingTime, which is 0.5 s unless
 * SetMaxWaitingTime changes it. A value of 0 or less adds no wait.
 */
using UnityEngine;

namespace TalviVan
{
    class IntervalWaitingPlayer : BaseFeaturePlayer
    {
        protected float maxWaitingTime = 0.5f;

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.IntervalWaiting;
        }

        protected override float GetMinimumPlayingTime()
        {
            return 0f;
        }

        public void SetMaxWaitingTime(float waitingTime)
        {
            maxWaitingTime = waitingTime;
        }

        protected override float GetMaximumPlayingTime()
        {
            return maxWaitingTime;
        }
        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override void PlayAnimation()
        {
        }
    }
}
