/*
 * Runs the BigKangaroo free-spin trigger panel. Start adds a fade-in component to the first child
 * before base.Start and then wires the "start" button. A click calls UpdateRetriggerFreeSpin with
 * the current free-spin id and 5, switches the BackGround controller to the free scene and
 * destroys the trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using EvviRex;
using LitJson;
using TalviVan;

namespace TalviVan.bigkangaroo{

    public class BigKangarooTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {

            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected void Init()
        {
            Button button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();

            button.onClick.AddListener(delegate ()
            {
                OnStartClick();
            });
        }

        private void OnStartClick()
        {
            ThemeSession.Instance.UpdateRetriggerFreeSpin(
                ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinId(), 5);
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
