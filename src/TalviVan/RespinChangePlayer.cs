/*
 * Sets the respin-change animation state with a fixed 2 s minimum and maximum time, no sound and
 * an empty animation step, and reports not ready.
 */
using UnityEngine;

namespace TalviVan
{
    public class RespinChangePlayer : BaseFeaturePlayer
    {
        
        protected override float MIN_PLAYING_TIME
        {
            get { return 2f; }
        }

        protected override float MAX_PLAYING_TIME
        {
            get { return 2f; }
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override bool IsReady()
        {
            return false;
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.RespinChange;
        }

        protected override void PlayAnimation()
        {
        }

        public override void Stop()
        {
            base.Stop();
        }
    }
}
