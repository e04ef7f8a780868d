/*
 * Normal play screen logic for this theme, matching the free spin controller. Init lowers the play
 * bar panel once and hides its top text, and OnEnable ensures a LionDance component exists before
 * the electric effects are drawn. Rotation start counts down respins or clears the effects, and
 * the respin count is recomputed before the base result handling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.liondance
{
    /// <summary>
    /// normal时期的逻辑.
    /// </summary>
    public class LionDanceNormalUILogicController : NormalUILogicController
    {

        private LionDance lion_dance;
        private Image bg_Red;
        protected override void Init()
        {
            base.Init();
            // Moves the panel down by 30 times the position percentage only while it sits at -5 or
            // above, so a repeated Init does not keep shifting it.
            if (PlayBarUIController.Instance.basePanel.transform.localPosition.y >= -5f)
            {
                PlayBarUIController.Instance.basePanel.transform.localPosition = new Vector3(PlayBarUIController.Instance.basePanel.transform.localPosition.x, PlayBarUIController.Instance.basePanel.transform.localPosition.y - 30f * DynamicAdaptation.GetPositionPercentage(transform), PlayBarUIController.Instance.basePanel.transform.localPosition.z);
            }
            PlayBarUIController.Instance.topText.gameObject.SetActive(value: false);
        }
        
        protected override void OnEnable()
        {
            if (!(bool)transform.GetComponent<LionDance>())
            {
                gameObject.AddComponent<LionDance>();
            }

            base.OnEnable();
            LionDance.instance.DrawAllFixedElectrc();
        }

        public override void OnRotationStart()
        {
            if (ThemeSession.Instance.IsInRespin())
            {
                LionDance.instance._ReSpinLeft--;
                LionDance.instance.remaining_text.text = (LionDance.instance)._ReSpinLeft.ToString();
            }
            else if(!ThemeSession.Instance.IsHitRespin())
            {
                LionDance.instance.ClearElects();
            }
           
            base.OnRotationStart();
        }

        protected override void OnResultAnimationFinished(SpinResult result)
        {
            LionDanceSpinResult spinResult = (LionDanceSpinResult)result;
            // The respin count is updated from this result before the base handling continues.
            LionDance.instance.ResetRespinCount(spinResult);
            base.OnResultAnimationFinished(result);
        }
    }
}
