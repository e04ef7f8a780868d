/*
 * Adds two base-game interruptions. When a result's animations finish with IsSecondChance 1, the
 * spin button is disabled, results are pushed to the backend and a second_chance popup with its
 * controller is shown. The base finish handling then waits until that popup is destroyed. When the
 * free trigger panel is due, SuperFreeSpin 1 shows the power_feature panel instead of the base
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetNormalUILogicController : NormalUILogicController
    {
        GameObject second_chance;
        GameObject power_feature;
        public override void OnRotationStoped(SpinResult spinResult)
        {
            KingOfSunsetSpinResult kingOfSunsetSpinResult = (KingOfSunsetSpinResult)spinResult;
            base.OnRotationStoped(spinResult);
        }

        protected override void OnResultAnimationFinished(SpinResult result)
        {
            // Runs as a coroutine so the base handling can wait on the popup.
            StartCoroutine(OnAniFinished(result));
        }

        private IEnumerator OnAniFinished(SpinResult result)
        {
            KingOfSunsetSpinResult kingOfSunsetSpinResult = (KingOfSunsetSpinResult)result;
            if (kingOfSunsetSpinResult.IsSecondChance == 1)
            {
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
                RotationController.Instance.PushAllResultIntoBackend();
                second_chance = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/second_chance"),
                    PlayBarUIController.Instance.basePanel.transform.parent);
                // Hands the result to the popup's controller.
                second_chance.AddComponent<KingOfSunsetSecondChanceController>().kingOfSunsetSpinResult = kingOfSunsetSpinResult;
                Popup.Popups(second_chance, 0.5f);
                yield return new WaitUntil(() =>
                {
                    // Unity's == reports a destroyed object as null, so the wait ends once the
                    // popup is destroyed.
                    return second_chance == null;
                });
            }
            base.OnResultAnimationFinished(result);
        }

        protected override void ShowFreeTriggerPanel(SpinResult result)
        {
            KingOfSunsetSpinResult kingOfSunsetSpinResult = (KingOfSunsetSpinResult)result;
            // Both branches start with results pushed and the spin button disabled.
            RotationController.Instance.PushAllResultIntoBackend();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            if (kingOfSunsetSpinResult.SuperFreeSpin == 1)
            {
                power_feature = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/power_feature"),
                    PlayBarUIController.Instance.basePanel.transform.parent);
                // The last sibling draws over the other children of the same parent.
                power_feature.transform.SetAsLastSibling();
                power_feature.AddComponent<KingOfSunsetPowerFeature>();
            }
            else
            {
                base.ShowFreeTriggerPanel(result);
            }
        }
    }
}
