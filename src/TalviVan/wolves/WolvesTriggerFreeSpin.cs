/*
 * Runs the wolves free-spin trigger popup. It adds a fade-in to its first child and hooks the
 * "start" button; clicking it switches the "BackGround" controller to the free scene and destroys
 * the trigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.wolves
{
    public class WolvesTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
			try{
				Button btn = TranformHelper.FindTransformWithName (transform, "start").GetComponent<Button> ();
				btn.onClick.AddListener (() => {
					OnStartClick ();
				});
			}catch (System.Exception e) {
				Debug.LogError (e);
				// If the button cannot be wired, the free scene starts at once so play does not
				// stall on the popup.
				OnStartClick ();
			}
        }

        void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
