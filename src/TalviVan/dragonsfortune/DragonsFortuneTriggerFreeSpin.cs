/*
 * Drives the panel that announces triggered free spins. On Start it attaches a fade-in to the
 * first child, runs the base setup, then fills the "times" label with the session's free-spin
 * count and wires the "start" button. Pressing start first switches the BackGround object's
 * UILogicController to the free scene and then tears the trigger down.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.dragonsfortune
{
    using TriggerFreeSpin = TalviVan.TriggerFreeSpin;
    public class DragonsFortuneTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            this.transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();

            Init();
        }

        protected override void Init()
        {
            Text freeSpinCount = TranformHelper.FindTransformWithName(this.transform, "times").GetComponent<Text>();

            freeSpinCount.text = ThemeSession.Instance.FreeSpinCount().ToString();
            Debug.Log("freespin_count:" + freeSpinCount + "     ThemeSession.Instance.FreeSpinCount:" + ThemeSession.Instance.FreeSpinCount());
            Button btnStart = TranformHelper.FindTransformWithName(this.transform, "start").GetComponent<Button>();
            btnStart.onClick.AddListener(() =>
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
