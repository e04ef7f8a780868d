/*
 * Ends a respin round when the session reports the last respin. It disables the spin button, sets
 * the animation chain state and waits half a real-time second. It then plays the settlement sound
 * and stops both the music and the play bar's fire background. After waiting the minimum playing
 * time, it re-enables the spin button only if no free spin choice and no free spins follow.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// RE:SPIN 的图标动画播放器, 当中断图标
    /// </summary>
    public class SheDevilFastRespinSettlementPlayer : RespinSettlementPlayer
    {
        /// <summary>
        /// Starts at 0 and is set to 1 only when the session enters free spins; once set, it stays
        /// 1 for later plays of this instance.
        /// </summary>
        private float ANIMATION_TIME;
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

            if (!IsReady()) yield break;
            Debug.Log("SheDevilRespinSettlementPlayer.play");
            
            this.startTime = PritaTra.TimeUtils.GetCurrentSeconds();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            AnimationChain.GetInstance().SetAnimationState(GetAnimationState());


            // WaitForSecondsRealtime ignores Time.timeScale, unlike the WaitForSeconds used later.
            yield return new WaitForSecondsRealtime(0.5f);

            SlotsMusicPlayer.Instance.SetMusicVolumn();
            SlotsSoundPlayer.Instance.Play(GetSoundName());
            SlotsMusicPlayer.Instance.Stop();
            ((SheDevilFastPlayBarUIController)PlayBarUIController.Instance).StopBGFire();
            // Example: entering free spins makes the wait below 1 s; otherwise it is 0, unless an
            // earlier play already set it.
            if (ThemeSession.Instance.EnterFreeSpin())
            {
                ANIMATION_TIME = 1f;
            }
            Debug.Log("SheDevilRespinSettlementPlayer.play" + GetMinimumPlayingTime());
            yield return new WaitForSeconds(GetMinimumPlayingTime());
            // When a free spin choice or free spins are pending, the button stays disabled and is
            // left to the free spin flow.
            if(spinResult.ChooseFreeSpin == 0 && spinResult.FreeSpinCount == 0)
            {
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            }
        }
    }
}
