/*
 * Runs the Buffalo Charge free-spin trigger panel. Start adds a fade-in to the first child before
 * base.Start, then Init writes the session's free-spin count into the "times" text and wires the
 * "start" button. A click switches the BackGround controller to the free scene and then destroys
 * the trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;

namespace TalviVan.buffalocharge{

    public class BuffaloChargeTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {

            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
            Text timesText = TranformHelper.FindTransformWithName(transform, "times").GetComponent<Text>();
            timesText.text = ThemeSession.Instance.FreeSpinCount().ToString();
            Debug.Log("freespin_count:" + timesText+"     ThemeSession.Instance.FreeSpinCount:"+ThemeSession.Instance.FreeSpinCount());

            Button button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();

            button.onClick.AddListener(delegate ()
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
