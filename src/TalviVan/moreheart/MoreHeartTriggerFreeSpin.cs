/*
 * Shows the free-spin trigger popup. On Start it runs the base setup, wires the "start" button and
 * pops up the "bg" child with a PopupEffect. A click switches the BackGround object's
 * UILogicController to the free scene and then removes the trigger.
 */
using PritaTra;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart
{
    public class MoreHeartTriggerFreeSpin : TriggerFreeSpin
    {

        protected override void Start()
        {
            base.Start();
            Init();
        }

        protected override void Init()
        {
            Button startBtn = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
            startBtn.onClick.AddListener(() => 
            {
                OnStartClick();
            });
            ShowFreeSpinTrigger();
        }

        private void ShowFreeSpinTrigger()
        {
            Transform bg = TranformHelper.FindTransformWithName(transform, "bg");
            PopupEffect popEff = bg.gameObject.AddComponent<PopupEffect>();
            popEff.Popup();
        }

        private void OnStartClick()
        {
            // The scene is switched before the trigger is destroyed, and it relies on an object
            // named "BackGround" that has a UILogicController.
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
