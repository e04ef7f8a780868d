/*
 * Before the base free-spin notification runs, sets the bottom text to announce the second chance
 * when the result's IsSecondChance is 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetAnimationChain : AnimationChain
    {
        protected override System.Collections.IEnumerator Ani_FreeSpinNontification(SpinResult spinResult)
        {
            KingOfSunsetSpinResult kingOfSunsetSpinResult = (KingOfSunsetSpinResult)spinResult;
            if (kingOfSunsetSpinResult.IsSecondChance == 1)
            {
                PlayBarUIController.Instance.SetBottomText("YOU WON THE SECOND CHANCE");
            }
            yield return base.Ani_FreeSpinNontification(spinResult);
        }
    }
}
