using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// The popup for free spins won during free spins (extra_trigger_free): it shows the spins
    /// added, closes by itself and lets the round go on. Spinning waits while it shows.
    /// </summary>
    public class RetriggerFreeSpin : MonoBehaviour
    {
        private const float SHOW_TIME = 2.5f;
        private SpinResult spinResult;

        /// <summary>
        /// The result whose added spins the popup shows; without one, the session's last result.
        /// </summary>
        public void SetSpinResult(SpinResult result)
        {
            spinResult = result;
        }

        private void Start()
        {
            // The panel (child 0) is scaled and placed as in the other free-spin popups, and
            // gets their intro.
            if (transform.childCount > 0)
            {
                Transform panel = transform.GetChild(0);
                if (ThemeConfigPool.GetCurrentConfig().resolution.Height != 1080)
                {
                    panel.localScale = DynamicAdaptation.GetScaleVector3For1280(transform);
                    transform.position = PlayBarUIController.Instance.basePanel.position;
                }
                else
                {
                    panel.localScale = DynamicAdaptation.GetScaleUniform(transform);
                }
                panel.gameObject.AddComponent<CountFreeSpinFadeIn>();
            }

            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            Text times = TranformHelper.FindChildByName<Text>(transform, "times");
            SpinResult result = spinResult ?? ThemeSession.Instance.SpinResult;
            if (times != null && result != null)
            {
                times.text = result.FreeSpinCount.ToString();
            }
            Invoke(new DelayedMethod(Close).Method.Name, SHOW_TIME);
        }

        /// <summary>
        /// Goes on with the free spins and removes the popup.
        /// </summary>
        protected virtual void Close()
        {
            UILogicController.Instance.SwitchFreeScene();
            Destroy(gameObject);
        }
    }
}
