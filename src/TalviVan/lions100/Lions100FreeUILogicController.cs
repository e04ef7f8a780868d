/*
 * When a free spin's result animation ends, this checks whether the result awarded more free
 * spins. If it did, it pops up an extra_trigger_free panel, keeps the spin button disabled for 2.5
 * s of real time, then removes the panel. The base handler runs afterwards in either case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvleRio;

namespace TalviVan.lions100
{
    public class Lions100FreeUILogicController : FreeUILogicController
    {
        protected override void OnResultAnimationFinished(SpinResult result)
        {
            try
            {
                // The catch covers only errors raised while starting the coroutine, and it falls
                // back to the base handler directly.
                StartCoroutine(CheckRetrigger(result));
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                base.OnResultAnimationFinished(result);
            }
        }

        IEnumerator CheckRetrigger(SpinResult result)
        {
            if (result.FreeSpinCount > 0)
            {

                GameObject extraFreeSpinPanel = null;
                try
                {
                    extraFreeSpinPanel = Object.Instantiate(SlotsResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/extra_trigger_free"), PlayBarUIController.Instance.basePanel.transform.parent);
                    Popup.Popups(extraFreeSpinPanel, 0.5f, 0);
                    BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                    if (extraFreeSpinPanel != null)
                    {
                        Object.Destroy(extraFreeSpinPanel);
                    }
                }
                if (extraFreeSpinPanel != null)
                {
                    // WaitForSecondsRealtime ignores Time.timeScale.
                    yield return new WaitForSecondsRealtime(2.5f);
                    Object.Destroy(extraFreeSpinPanel);
                    BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
                }
            }
            // Reached whether or not extra spins were awarded, and after any panel has been
            // cleared.
            base.OnResultAnimationFinished(result);
        }
    }
}
