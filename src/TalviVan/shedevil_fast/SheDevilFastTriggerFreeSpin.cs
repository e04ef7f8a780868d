/*
 * Adds a fade-in component to the first child before the base Start runs. It then wires the
 * "start" button to switch the "BackGround" object's UILogicController to the free scene and
 * destroy this trigger.
 */
using UnityEngine;
using UnityEngine.UI;

using PritaTra;

namespace TalviVan.shedevil_fast
{
    public class SheDevilFastTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected void Init()
        {
            Button tigger_button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();

            tigger_button.onClick.AddListener(() => OnStartClick());
        }

        private void OnStartClick()
        {
            // Throws if no "BackGround" object exists or it has no UILogicController.
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
