/*
 * Runs the PelicansTreasure free-spin trigger; the start button switches to the free scene and
 * destroys the trigger.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalviVan.pelicanstreasure
{
    public class PelicansTreasureTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            base.transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
        }

        /// <summary>
        /// Init runs on each enable, each time the screen is shown again.
        /// </summary>
        void OnEnable()
        {
           Init();
        }


        protected override void Init()
        {
            Button button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
            // Removing before adding keeps a single listener however often the object is enabled.
            // On first activation OnEnable runs before Start, so the button is wired before the
            // fade-in is added.
            button.onClick.RemoveListener(OnStartClick);
            button.onClick.AddListener(OnStartClick);
        }
        private void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
