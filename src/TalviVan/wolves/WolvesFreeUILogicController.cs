/*
 * Shows an "extra_trigger_free" panel after a free spin's result animation when that spin awarded
 * more free spins. The panel stays for 2.5 s while the spin button is disabled, then the button is
 * enabled again. The base handler runs last on every path through CheckRetrigger. If starting the
 * coroutine throws, the base handler is called directly.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan.wolves
{
    public class WolvesFreeUILogicController : FreeUILogicController
    {
        protected override void OnResultAnimationFinished(SpinResult result)
        {
            try
            {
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
            if(result.FreeSpinCount>0)
            {
				GameObject extraFreeSpinPanel = null;
				try {
					extraFreeSpinPanel = Instantiate (
						SlotsResourcesLoader.GetGameObject (ThemeListBtnManager.theme.GetResourceName ()
						.ToLower () + "/prefabs/extra_trigger_free"),
						PlayBarUIController.Instance.basePanel.transform.parent);
					// The panel pops in over 0.5 s, per Popup.Popups's arguments.
					Popup.Popups (extraFreeSpinPanel, 0.5f, 0);
					BottomBarUIController.Instance.RefreshSpinBtn (SpinBtnState.SPIN_DISABLE);
				}
				catch (System.Exception e) {
					Debug.LogError(e);
					//防止因为意外终止协程导致Spin键无法生效  因此只要判断有生成了再来十次界面
					if (extraFreeSpinPanel != null) {
						Destroy (extraFreeSpinPanel);
					}
				}

				// If the panel was never created, the wait and the button re-enable are skipped
				// and the base handler runs at once.
				if(extraFreeSpinPanel!=null)
				{
					// WaitForSecondsRealtime counts unscaled time, so the 2.5 s hold is unaffected
					// by Time.timeScale.
					yield return new WaitForSecondsRealtime (2.5f);
					Destroy (extraFreeSpinPanel);
					BottomBarUIController.Instance.RefreshSpinBtn (SpinBtnState.SPIN_ENABLE);
				}
            }
            base.OnResultAnimationFinished(result);
        }
    }
}
