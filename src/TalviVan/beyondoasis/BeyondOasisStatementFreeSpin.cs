/*
 * Shows the free spin statement panel with a popup effect only. Start skips the base start and
 * pops the panel up at a uniform adaptive scale. The empty overrides turn the listed base init,
 * fade-in and stop steps into no-ops.
 */
using UnityEngine;
using PritaTra;
using UnityEngine.UI;
namespace TalviVan.beyondoasis
{
    public class BeyondOasisStatementFreeSpin : StatementFreeSpinFadeIn
    {
        override protected void Start()
        {
            ShowFreeSpinStatement();
        }
        /// <summary>
        /// 显示Free Spin说明界面
        /// </summary>
        void ShowFreeSpinStatement()
        {
            // Scale is reset to one before the popup effect is added.
            transform.localScale = Vector3.one;
            PopupEffect popupEffect = gameObject.AddComponent<PritaTra.PopupEffect>();
            popupEffect.SetAdaptation(DynamicAdaptation.GetScaleUniform(transform));
            popupEffect.Popup();
        }
        protected override void BackgroundInit() { }
        protected override void BackgroundFadeIn() { }
        protected override void TitleInit() { }
        protected override void TitleFadeIn() { }
        protected override void WinLabelInit() { }
        protected override void ButtonInit() { }
        protected override void WinLabelFadeIn() { }
        protected override void MoveStop() { }
        protected override void ScaleStop() { }
    }
}
