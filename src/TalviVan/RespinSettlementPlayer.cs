/*
 * Runs the respin settlement phase as its own coroutine, which finishes only after
 * IsSettlementFinished becomes true. IsReady is false here, so Play exits at once unless a
 * subclass overrides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class RespinSettlementPlayer : BaseFeaturePlayer
    {
        protected bool IsSettlementFinished = false;
        protected override float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected override float GetMaximumPlayingTime()
        {
            return MAX_PLAYING_TIME;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override bool IsReady()
        {
            return false;
        }

        public override IEnumerator Play()
        {
            Debug.Log("is reday:" + IsReady());
            if (!IsReady()) yield break;

            startTime = PritaTra.TimeUtils.GetCurrentSeconds();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            // The spin button is disabled and the state is set before a 0.5 s real-time pause.
            // Music, sound and the animation start after it.
            yield return new WaitForSecondsRealtime(0.5f);
            SlotsMusicPlayer.Instance.SetMusicVolumn();
            SlotsSoundPlayer.Instance.Play(GetSoundName());
            PlayAnimation();
            yield return PlayAnimationCoroutines();

            // Nothing in this class sets the flag, so the coroutine waits until other code does.
            yield return new WaitUntil(() => IsSettlementFinished == true);
            // The spin button is re-enabled only when ChooseFreeSpin and FreeSpinCount are both 0.
            // For example, a FreeSpinCount of 5 leaves it disabled.
            if(spinResult.ChooseFreeSpin==0 && spinResult.FreeSpinCount==0)
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            Debug.Log("++++ Finished Play Animation: " + GetAnimationState() + ", " + (PritaTra.TimeUtils.GetCurrentSeconds() - startTime));
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.RespinSettlement;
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
