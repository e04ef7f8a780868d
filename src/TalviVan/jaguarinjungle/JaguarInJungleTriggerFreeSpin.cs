/*
 * Free-spin trigger panel that shows the awarded count as an image. It wires the start button to
 * switch the BackGround controller to the free scene and remove the panel. A fade-in is added to
 * the first child before the base start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace TalviVan.jaguarinjungle
{
    public class JaguarInJungleTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected void Init()
        {
            var times = TranformHelper.FindTransformWithName(transform, "times").GetComponent<Image>();
            string num = ThemeSession.Instance.FreeSpinCount().ToString();
            // A count of 10 loads freespin_10 from the base folder under the lowercased theme
            // resource name, so a sprite is needed for every possible count.
            times.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/base/freespin_" + num);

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
