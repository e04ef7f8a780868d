/*
 * Plays the settlement step after the last respin. It disables the spin button, sets the animation
 * state and waits half a second of real time. It then plays the settlement sound, stops the music
 * and the play bar's background fire, and waits ANIMATION_TIME. The spin button is re-enabled only
 * when the result neither chooses nor awards free spins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PritaTra;

namespace TalviVan.shedevil
{
    public class SheDevilRespinSettlementPlayer : RespinSettlementPlayer
    {
        /// <summary>
        /// 动画持续时间
        /// </summary>
        float ANIMATION_TIME;

        /// <summary>
        /// The minimum, maximum and animation times all return the same field. That field starts at
        /// 0 and is only ever raised to 1, inside Play.
        /// </summary>
        protected override float GetMinimumPlayingTime()
        {
            return ANIMATION_TIME;
        }

        protected override float GetMaximumPlayingTime()
        {
            return ANIMATION_TIME;
        }

        protected override float GetAnimationTime()
        {
            return ANIMATION_TIME;
        }

        protected override bool IsReady()
        {
            return ThemeSession.Instance.IsLastRespin();
        }

        public override IEnumerator Play()
        {
            // IsReady is true only on the last respin, so any other call ends here without side
            // effects.
            if (!IsReady())
            {
                yield break;
            }
            Debug.Log("SheDevilRespinSettlementPlayer.play");
            startTime = TimeUtils.GetCurrentSeconds();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());
            yield return new WaitForSecondsRealtime(0.5f);
            SlotsMusicPlayer.Instance.SetMusicVolumn();
            SlotsSoundPlayer.Instance.Play(GetSoundName());
            SlotsMusicPlayer.Instance.Stop();
            ((SheDevilPlayBarUIController)PlayBarUIController.Instance).StopBGFire();
            // Once a free spin is entered, ANIMATION_TIME becomes 1 and stays 1 for later plays of
            // this instance, because nothing sets it back.
            if (ThemeSession.Instance.EnterFreeSpin())
                ANIMATION_TIME = 1;
            Debug.Log("SheDevilRespinSettlementPlayer.play" + GetMinimumPlayingTime());
            yield return new WaitForSeconds(GetMinimumPlayingTime());
            if (spinResult.ChooseFreeSpin == 0 && spinResult.FreeSpinCount == 0)
            {
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            }
        }
    }
}
