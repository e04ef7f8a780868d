/*
 * Free-spin trigger popup. After base Start, Init shows the free-spin count from ThemeSession in
 * the times label, hooks the start button and pops up the bg child with a PopupEffect scaled by
 * the screen adaptation. Clicking start switches the UI to the free scene and destroys the
 * trigger.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;


namespace TalviVan.gloriousliberty
{
    public class GlorioueLibertyTriggerFreeSpin : TriggerFreeSpin 
    {
        protected override void Start()
        {
            base.Start();
            Init();
        }
        protected override void Init(){
            Button mButton_Choose = TranformHelper.FindTransformWithName(this.transform, "start").GetComponent<Button>();
			Debug.LogWarning("mButton_Choose   "+ mButton_Choose);
			Text mTimes=TranformHelper.FindTransformWithName(this.transform,"times").GetComponent<Text>();
			mTimes.text=ThemeSession.Instance.FreeSpinCount().ToString();
			mButton_Choose.onClick.AddListener(()=>{this.OnStartClick();});
			ShowFreeSpinTrigger();
        }

		private void ShowFreeSpinTrigger()
		{
			Transform bg=TranformHelper.FindTransformWithName(this.transform,"bg");
			PritaTra.PopupEffect mPopupEffect=bg.gameObject.AddComponent<PritaTra.PopupEffect>();
			mPopupEffect.SetAdaptation(DynamicAdaptation.GetScaleUniform(this.transform));
			mPopupEffect.Popup();
		}
        private void OnStartClick(){
            UILogicController.Instance.SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
