/*
 * Shows the King of Sunset free spin trigger panel. A fade-in component goes on the first child,
 * the times label shows the session's free spin count, and the start button switches to the free
 * scene.
 */
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
            Text freeSpinCount = TranformHelper.FindTransformWithName(transform, "times").GetComponent<Text>();
            freeSpinCount.text = ThemeSession.Instance.FreeSpinCount().ToString();
            Debug.Log("freespin_count:" + freeSpinCount + "     ThemeSession.Instance.FreeSpinCount:" + ThemeSession.Instance.FreeSpinCount());
            Button btn = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
            btn.onClick.AddListener(() => { OnStartClick(); });
        }

        void OnStartClick()
        {
            // The scene switch goes through the UILogicController on the object named BackGround,
            // looked up by name at click time, and the trigger is torn down afterwards.
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
