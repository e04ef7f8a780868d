/*
 * Plays each jackpot win in list order. For each win it adds a new jackpot playing controller
 * component and plays its intro. After 3 s it passes the win's coins and type, shows the jackpot
 * scene, and waits until isShow is false before the next win. A null JackpotWinList plays nothing.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoAnimationChain : AnimationChain
    {
        protected override IEnumerator Ani_ThemeJackPotWins(SpinResult spinResult)
        {
            ZhaocaijinbaoSpinResult result = (ZhaocaijinbaoSpinResult) spinResult;
 
            if (spinResult.JackpotWinList != null)
            {
                foreach (JackpotWin jackpotResult in spinResult.JackpotWinList)
                {
                    Debug.Log("招财进宝jackpot");
                    // The controller type comes from the default SlotsClasses. A new component is
                    // added for every win and is not removed here.
                    JackPotPlayingController playing = gameObject.AddComponent(SlotsClasses.GetDefault().GetJackpotPlayingController()) as JackPotPlayingController;
                    playing.PlayJackPotAn();
                    yield return new WaitForSeconds(3);
                    playing.SetJackPotData(jackpotResult.coins, jackpotResult.jackpotType, spinResult);
                    playing.ShowJackPotScene();
                    yield return new WaitUntil(() => !playing.isShow);
                }
            }
        }
    }
}
