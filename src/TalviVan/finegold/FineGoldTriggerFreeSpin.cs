/*
 * Drives this theme's free-spin announcement panel. Start adds a fade-in to the first child and
 * runs the base setup, then Init shows the session's free-spin count in "times" and hooks the
 * "start" button. A press switches the BackGround UILogicController to the free scene before
 * calling OnDestroyTrigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.finegold
{
    using TriggerFreeSpin = TalviVan.TriggerFreeSpin;
    public class FineGoldTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            this.transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();

            Init();
        }

        protected void Init()
        {
            Text freeSpinCount = TranformHelper.FindTransformWithName(this.transform, "times").GetComponent<Text>();
            Debug.Log("freespin_count:" + freeSpinCount + "     ThemeSession.Instance.FreeSpinCount:" + ThemeSession.Instance.FreeSpinCount());
            freeSpinCount.text = ThemeSession.Instance.FreeSpinCount().ToString();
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
