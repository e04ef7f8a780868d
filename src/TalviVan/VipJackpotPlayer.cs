/*
 * Plays the VIP jackpot presentation through the shared jackpot player, using the spin result's
 * VipJackpotWin for both the animation and the reported coins. IsReady holds only while that win
 * is set, and PlayAnimation passes it with jackpot_win to the jackpot animation, which first hands
 * the high_roller child to Popup.Popups.
 */
using UnityEngine;
using PritaTra;


namespace TalviVan
{
    public class VipJackpotPlayer : JackpotAnimationPlayer
    {
        protected override AnimationState GetAnimationState()
        {
            return AnimationState.VIPJackpot;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override bool IsReady()
        {
            return spinResult.VipJackpotWin != null;
        }

        protected override void PlayAnimation()
        {
            base.PlayAnimation();
            PlayJackpotAnimation(spinResult.VipJackpotWin, jackpot_win);
        }

        protected override void PlayJackpotAnimation(JackpotWin jackpotWin, GameObject vipJackpotWinObject)
        {
            GameObject bigWinObject = TranformHelper.FindTransformWithName(vipJackpotWinObject.transform, "high_roller").gameObject;
            Popup.Popups(bigWinObject, 1, 1);
            base.PlayJackpotAnimation(jackpotWin, vipJackpotWinObject);
        }

        public override long GetWinCoins()
        {
            // Assumes VipJackpotWin is set, as IsReady checks.
            return spinResult.VipJackpotWin.coins;
        }

        public override void Stop()
        {
            base.Stop();
        }
    }
}
