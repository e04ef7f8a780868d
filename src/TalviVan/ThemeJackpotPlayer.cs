/*
 * Plays the theme jackpot presentation through the shared jackpot player, reporting the
 * ThemeJackpot animation state and the coins of the jackpotWin field as the win. Before running
 * the base jackpot animation on the jackpot_win object, it hides that object's high_roller child.
 */
using UnityEngine;
using PritaTra;

namespace TalviVan
{
    public class ThemeJackpotPlayer : JackpotAnimationPlayer
    {
        protected override AnimationState GetAnimationState()
        {
            return AnimationState.ThemeJackpot;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override void PlayAnimation()
        {
            base.PlayAnimation();
            PlayJackpotAnimation(jackpotWin, jackpot_win);
        }

        protected override void PlayJackpotAnimation(JackpotWin jackpotWin, GameObject themeJackpotWinObject)
        {
            GameObject bigWinObject = TranformHelper.FindTransformWithName(themeJackpotWinObject.transform, "high_roller").gameObject;
            bigWinObject.SetActive(false);
            base.PlayJackpotAnimation(jackpotWin, themeJackpotWinObject);
        }

        public override long GetWinCoins()
        {
            return jackpotWin.coins;
        }
    }
}
