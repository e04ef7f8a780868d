/*
 * Runs the PeachTreasures free-spin trigger screen. On Start it adds a fade-in to the first child,
 * lets the base start, and then calls Init. Init shows the awarded spin count as an image and
 * wires the start button to switch to the free scene and remove the trigger.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalviVan.peachtreasures
{
    public class PeachTreasuresTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            base.transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }
        protected override void Init()
        {
            Image image = TranformHelper.FindTransformWithName(base.transform, "times").GetComponent<Image>();
            // Only counts 10, 15 and 20 have a sprite; for example, 15 loads "<resource name in
            // lower case>/jackpot/15". Any other count leaves the image's sprite as it is.
            if (ThemeSession.Instance.FreeSpinCount() == 10)
            {
                image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/10");
            }
            else if (ThemeSession.Instance.FreeSpinCount() == 15)
            {
                image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/15");
            }
            else if (ThemeSession.Instance.FreeSpinCount() == 20)
            {
                image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/20");
            }
            Button button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
            button.onClick.AddListener(() =>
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
