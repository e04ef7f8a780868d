/*
 * Overrides the theme jackpot step. When the spin has regular jackpot wins, each one is shown by a
 * newly added JackPotPlayingController, and the next waits until that controller's isShow turns
 * false. With no regular wins and exactly two red envelopes, a ThemeJackpotPlayer plays to
 * completion and is then stopped. The spin result must be a FuDaoLeSpinResult.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan.fudaole
{
    public class FuDaoLeAnimationChain : AnimationChain
    {
        protected override IEnumerator Ani_ThemeJackPotWins(SpinResult spinResult)
        {
            Debug.Log("进入jackpot动画");
            FuDaoLeSpinResult result = (FuDaoLeSpinResult)spinResult;

            if (spinResult.JackpotWinList.Count != 0)
            {
                Debug.Log("进入jackpot判断");

                foreach (JackpotWin jackpotResult in spinResult.JackpotWinList)
                {
                    Debug.Log("jackpot动画");
                    JackPotPlayingController jpc = gameObject.AddComponent(SlotsClasses.GetDefault().GetJackpotPlayingController()) as JackPotPlayingController;
                    jpc.SetJackPotData(jackpotResult.coins, jackpotResult.jackpotType, spinResult);
                    jpc.ShowJackPotScene();

                    // Wins play one after another. A controller that never clears isShow halts the
                    // chain here.
                    yield return new WaitUntil(() =>
                    {
                        return !jpc.isShow;
                    });
                }
            }
            else if (result.red_envelope_count == 2)
            {
                // This branch runs only when no regular jackpot was won, and only for a count of
                // exactly 2.
                Debug.Log("元宝jackpot");                
                ThemeJackpotPlayer player = gameObject.AddComponent(SlotsClasses.GetDefault().GetThemeJackpotPlayer()) as ThemeJackpotPlayer;
                player.SetSpinResult(spinResult);
                yield return StartCoroutine(player.Play());
                player.Stop();
            }
        }
    }
}
