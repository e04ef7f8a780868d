/*
 * Runs the PearlOfPolynesian free-spin trigger. Start adds a fade-in to the first child and runs
 * the base start. Init then makes the "start" button switch the BackGround UI logic controller to
 * the free scene and destroy this trigger.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalviVan.pearlofpolynesian
{
    public class PearlOfPolynesianTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            base.transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected  void Init()
        {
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
