/*
 * Free-spin trigger popup that adds a fade-in to its first child and wires the start button.
 * Clicking start switches the BackGround object's UILogicController to the free scene and destroys
 * the trigger.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;


namespace TalviVan.fudaole
{
    public class FuDaoLeTriggerFreeSpin : TriggerFreeSpin 
    {
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected void Init(){
            Button mButton_Choose = TranformHelper.FindTransformWithName(this.transform, "start").GetComponent<Button>();
            mButton_Choose.onClick.AddListener(()=>{this.OnStartClick();});
        }

        private void OnStartClick(){
            GameObject obj=GameObject.Find("BackGround");
            obj.GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
