/*
 * Free-spin trigger panel. Start adds a CountFreeSpinFadeIn to the first child before the base
 * start. Init then wires the start button to switch the BackGround controller to the free scene
 * and remove the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            // The panel needs at least one child.
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        /*********	初始化触发界面对象	*/
        protected override void Init()
        {
            var startBtn = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
            startBtn.onClick.AddListener(delegate
            {
                OnStartClick();
            });
        }

        private void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
