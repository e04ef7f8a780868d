/*
 * Power feature trigger panel. After the base start, its start button switches the BackGround
 * controller to the free scene and removes the panel. It adds no fade-in, unlike the other trigger
 * panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetPowerFeature : TriggerFreeSpin
    {
        protected override void Start()
        {
            base.Start();
            Init();
        }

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
