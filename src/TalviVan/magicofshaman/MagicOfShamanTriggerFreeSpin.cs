/*
 * Adds a fade-in to the panel's first child before the base Start runs. It then wires the start
 * button to switch the BackGround object's UI controller to the free scene and destroy the
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.magicofshaman
{
    public class MagicOfShamanTriggerFreeSpin : TriggerFreeSpin
    {

        protected override void Start()
        {
            this.transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }
        
        protected override void Init()
        {
            // Init has no fallback here, so any exception while finding or wiring the start button
            // escapes.
            var button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
            button.onClick.AddListener(() => { OnStartClick(); });
        }

        void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }

    }
}
