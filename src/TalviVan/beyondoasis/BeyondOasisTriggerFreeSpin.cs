/*
 * Shows the free spin trigger panel. Start clears the electric elements, runs the base start, then
 * calls Init. Init wires the start button, writes the free spin count into "times" and pops up the
 * "bg" child. Pressing start switches the background controller to the free spin scene, then
 * destroys this trigger.
 */
using UnityEngine;
using PritaTra;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisTriggerFreeSpin : TriggerFreeSpin
    {

        override protected void Start()
        {
            BeyondOasis.instance.ClearElects();
            base.Start();
            Init();
        }
        protected override void Init()
        {
            UnityEngine.UI.Button buttonStart = TranformHelper.FindTransformWithName(transform, "start").GetComponent<UnityEngine.UI.Button>();
            buttonStart.onClick.AddListener(() => { OnStartClick(); });

            UnityEngine.UI.Text times = TranformHelper.FindTransformWithName(transform, "times").GetComponent<UnityEngine.UI.Text>();
            times.text = ThemeSession.Instance.FreeSpinCount().ToString();
            Debug.Log("time:" + times + "times:" + ThemeSession.Instance.FreeSpinCount().ToString());

            ShowFreeSpinTrigger();
        }
        /// <summary>
        /// 显示触发动画界面
        /// </summary>
        void ShowFreeSpinTrigger()
        {
            Transform bg = TranformHelper.FindTransformWithName(transform, "bg");
            PopupEffect popupEffectt = bg.gameObject.AddComponent<PritaTra.PopupEffect>();

            popupEffectt.SetAdaptation(DynamicAdaptation.GetScaleUniform(transform));
            popupEffectt.Popup();//显示触发动画界面
        }
        void OnStartClick()
        {
            // Needs a scene object named "BackGround" with a UILogicController; without one, Find
            // returns null and this line throws.
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
