/*
 * Free-spin trigger popup: Start adds a fade-in to its first child, runs the base setup and then
 * Init, which makes the "start" button switch the BackGround controller to the free scene and
 * dismiss the trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using EvviRex;

namespace TalviVan.coyotewild
{
    public class CoyoteWildTriggerFreeSpin : TriggerFreeSpin
	{
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected void Init()
        {
            var b = TranformHelper.FindTransformWithName(transform, "start").GetComponent<UnityEngine.UI.Button>();
            b.onClick.AddListener(OnStartClick);
        }

        void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
