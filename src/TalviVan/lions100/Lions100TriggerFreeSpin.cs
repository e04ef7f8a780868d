/*
 * Shows the free-spin trigger panel with a fade-in on its first child and waits for the start
 * button. Pressing it switches the BackGround object's UI controller to the free scene and
 * destroys the trigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.lions100
{
    public class Lions100TriggerFreeSpin : TriggerFreeSpin
    {

        protected override void Start()
        {
            this.transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
            // If the start button cannot be found or wired, the exception is logged and the free
            // scene starts at once, so the flow does not stall.
            try {
                Button button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
                button.onClick.AddListener(() => { OnStartClick(); });
            }catch(System.Exception e){
                Debug.LogException(e);
                OnStartClick();
            }
        }

        void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }

    }
}
