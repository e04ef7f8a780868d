/*
 * Runs one step of a win presentation as a coroutine. Play checks IsReady, locks the spin button,
 * records the animation state and waits briefly. It then plays sound and animation while
 * AddTotalWinCoins counts up the win, holds for the minimum time, unlocks the spin button unless
 * free spins were won, and waits out the rest of the maximum time. SetSpinResult must be called
 * before Play, which reads the result. Stop halts the coin count and removes this component.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan
{
    public class BaseFeaturePlayer : MonoBehaviour, IAnimationPlayer
    {
        protected double startTime;
        protected SpinResult spinResult;
        protected JackpotWin jackpotWin;
        public WaitForSeconds maxWaiting;
        protected bool IsAlive = true;
        /// <summary>
        /// Both default timing values are 0, so the base Play adds no minimum wait and no remaining
        /// wait.
        /// </summary>
        protected virtual float MIN_PLAYING_TIME
        {
            get { return 0; }
        }

        protected virtual float MAX_PLAYING_TIME
        {
            get { return 0; }
        }

        public GameObject CurrentObject { get; protected set; }
        public bool IsPlaying { get; protected set; }

        public virtual void Init(GameObject gameObject)
        {
            IsPlaying = false;
            CurrentObject = gameObject;
        }

        public virtual long GetWinCoins()
        {
            return 0;
        }

        public void SetSpinResult(SpinResult spinResult)
        {
            this.spinResult = spinResult;
        }

        public void SetJackPotWin(JackpotWin jackpotWin)
        {
            this.jackpotWin = jackpotWin;
        }
        public virtual IEnumerator Play()
        {
            // A player that is not ready skips the whole sequence, including locking the spin
            // button.
            if (!IsReady())
            {
                yield break;
            }

            startTime = PritaTra.TimeUtils.GetCurrentSeconds();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            // By default WaitForSecond waits 0.5 s of real time before any sound or animation
            // starts.
            yield return WaitForSecond();

            SlotsSoundPlayer.Instance.Play(GetSoundName());
            PlayAnimation();
            // The count runs over GetAnimationTime, which defaults to the maximum playing time.
            // With GetWinCoins at its default of 0, the label just shows its target.
            AddTotalWinCoins.Instance.AddCoins(GetWinCoins(), GetAnimationTime(), 0);
            yield return PlayAnimationCoroutines();


            // The 0.0001 threshold treats a near-zero minimum time as no wait.
            if (GetMinimumPlayingTime() > 0.0001f)
            {
                yield return new WaitForSeconds(GetMinimumPlayingTime());
            }

            // The spin button stays locked when the result carries any free spins or a free-spin
            // choice.
            if (spinResult.ChooseFreeSpin == 0 && spinResult.FreeSpinCount == 0)
            {
                Debug.Log("animation chain base freture player:BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE)");
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            }

            // Waits only the part of the maximum beyond the minimum. A minimum and maximum of 4
            // add nothing, while a minimum of 0 and maximum of 0.5 add 0.5 s after the unlock.
            if (GetMaximumPlayingTime() > GetMinimumPlayingTime())
            {
                maxWaiting = new WaitForSeconds(GetMaximumPlayingTime() - GetMinimumPlayingTime());
                yield return maxWaiting;
            }
            Debug.Log("++++ Finished Play Animation: " + GetAnimationState() + ", " + (PritaTra.TimeUtils.GetCurrentSeconds() - startTime));
            
        }

        protected virtual IEnumerator WaitForSecond()
        {
            yield return new WaitForSecondsRealtime(0.5f);
        }

        protected virtual bool IsReady()
        {
            return true;
        }

        protected virtual AnimationState GetAnimationState()
        {
            return default(AnimationState);
        }

        protected virtual float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected virtual float GetMaximumPlayingTime()
        {
            return MAX_PLAYING_TIME;
        }

        protected virtual float GetAnimationTime()
        {
            return GetMaximumPlayingTime();
        }

        protected virtual string GetSoundName()
        {
            return string.Empty;
        }

        protected virtual void PlayAnimation()
        {
        }

        protected virtual IEnumerator PlayAnimationCoroutines()
        {
            yield break;
        }

        public virtual void Stop()
        {
            AddTotalWinCoins.Instance.StopAddCoins();
            // Destroys only this component, not its GameObject; the coin label is left at its
            // target.
            Destroy(this);
        }

        protected virtual void OnDestroy()
        {
            IsAlive = false;
        }
    }
}
