/*
 * Extends the free-spin notification step. When the spin has free spins, the retrigger counters on
 * the ButterflyKiss free UI are refreshed (if that UI exists) before the base notification plays;
 * otherwise the step ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.butterflykiss{
    public class ButterflyKissAnimationChain : AnimationChain
    {
        protected override IEnumerator Ani_FreeSpinNontification(SpinResult spinResult)
        {
            if (!spinResult.HasFreeSpin())
            {
                yield break;
            }

            ButterflyKissFreeUILogicController butterflyKissFreeUI= GameObject.FindObjectOfType<ButterflyKissFreeUILogicController>();
            if (butterflyKissFreeUI != null)
            {
                butterflyKissFreeUI.RefreshFreeGameRetrigger();
            }

            yield return base.Ani_FreeSpinNontification(spinResult);
        }
    }
}
