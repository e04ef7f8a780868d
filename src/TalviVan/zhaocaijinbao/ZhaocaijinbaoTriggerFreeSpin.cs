/*
 * Free-spin trigger that binds its "start" button after the base setup. Clicking it switches the
 * UILogicController on the "BackGround" object to the free-spin scene, then removes the trigger
 * through OnDestroyTrigger.
 */
using LitJson;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoTriggerFreeSpin : TriggerFreeSpin
    {
        public ZhaocaijinbaoTriggerFreeSpin() : base() { }

        protected override void Start()
        {
            base.Start();
            Init();
        }

        protected void Init()
        {
            Button stBtn = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
            stBtn.onClick.AddListener(() =>
            {
                OnStartClick();
            });
        }

        private void OnStartClick()
        {
            // The scene switch happens before the trigger is destroyed.
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }

    }
}
