/*
 * Base for coroutine-driven win presentations: Play records a start time, sets the animation chain
 * state, plays sound and animation, counts the win coins up over GetAnimationTime, and disables
 * the spin button. It then waits at least GetMinimumPlayingTime, re-enables the button, and keeps
 * waiting until GetMaximumPlayingTime has passed since the start or Stop sets the stop flag. Music
 * volume is restored when the animation time elapses or on Stop, but not while the spin result has
 * a free spin. Finally the spawned object and this component are destroyed.
 */
using System.Collections;
using UnityEngine;
using PritaTra;


namespace TalviVan
{
    public abstract class BaseWinPlayer : MonoBehaviour, IAnimationPlayer
    {
        protected bool stop;
        protected SpinResult spinResult;
        private WaitForSecondsRealtime maxWaiting = null;
        protected GameObject big_win_obj;
        protected double startTime;

        public AnimationState GetAnimationState()
        {
            return AnimationState.HitLineWins;
        }

        /// <summary>
        /// Two seconds per hit line, e.g. 3 hit lines give 6.
        /// </summary>
        public float GetShowHitLineTime()
        {
            return spinResult.HitLines.Count * 2;
        }

        public abstract float GetMinimumPlayingTime();

        public abstract float GetMaximumPlayingTime();

        public abstract float GetAnimationTime();

        public virtual void SetSpinResult(SpinResult spinResult)
        {
            this.spinResult = spinResult;
        }

        protected virtual long GetWinCoins()
        {
            return spinResult.TotalWins;
        }

        public virtual IEnumerator Play()
        {
            startTime = TimeUtils.GetCurrentSeconds();
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            SlotsMusicPlayer.Instance.SetMusicVolumn();
            PlayWinSound();
            PlayAnimation();
            AddTotalWinCoins.Instance.AddCoins(GetWinCoins(), GetAnimationTime(), 0f);
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            // Runs alongside Waiting, so sound and music can be restored before the presentation
            // ends.
            StartCoroutine(WaitForStopSound());
            yield return StartCoroutine(Waiting());
            Debug.Log("停止bigwin");
            // 如果不为空 销毁 super/big/long 的动态物体
            if (big_win_obj != null)
            {
                Destroy(big_win_obj);
            }
            // Removes only this component, leaving its GameObject in place.
            Destroy(this);
        }

        protected virtual void PlayWinSound()
        {
            SlotsSoundPlayer.Instance.PlayWinSound(spinResult.WinType);
        }

        protected IEnumerator Waiting()
        {
            Debug.Log("进入等待：Waiting()");
            // Minimum times at or under 0.0001 skip the delay; realtime waits ignore
            // Time.timeScale.
            if (GetMinimumPlayingTime() > 0.0001f)
            {
                yield return new WaitForSecondsRealtime(GetMinimumPlayingTime());
            }
            try
            {
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            Debug.LogWarning("等待时长：" + (TimeUtils.GetCurrentSeconds() - startTime) + "   最大时长：" + GetMaximumPlayingTime() + "  是否停止：" + stop);
            // Polled once per frame; the maximum is measured from startTime, so the minimum wait
            // counts toward it.
            while (TimeUtils.GetCurrentSeconds() - startTime < GetMaximumPlayingTime() && !stop)
            {
                yield return 0;
            }
        }

        protected virtual void PlayAnimation()
        {
            big_win_obj = Instantiate(SlotsResourcesLoader.BaseResourcesLoader.GetGameObject("slots/basics/prefabs/big_win_obj"), PlayBarUIController.Instance.TopView);
        }

        protected virtual void PlayBigWinAnimation(GameObject bigWinObj)
        {
        }

        public virtual void Stop()
        {
            Debug.Log("Stop()");
            AddTotalWinCoins.Instance.StopAddCoins();
            ResumeMusicVolumn();
            // Setting the flag only ends the polling loop in Waiting; Play then does the cleanup.
            stop = true;
        }

        protected virtual IEnumerator WaitForStopSound()
        {
            yield return new WaitForSecondsRealtime(GetAnimationTime());
            ResumeMusicVolumn();
        }

        protected virtual void ResumeMusicVolumn()
        {
            SlotsSoundPlayer.Instance.PlayWinSoundEnd();
            
            if (!spinResult.HasFreeSpin())
            {
                SlotsMusicPlayer.Instance.ResumeMusicVolumn();
            }
        }
    }
}
