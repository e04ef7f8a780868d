/*
 * Free-spin trigger popup that hides the play bar's "playPlane" panel while it is shown. Start
 * adds a fade-in and runs Init, which wires the "start" button and hides the panel; a click
 * switches the BackGround controller to the free scene, shows the panel again and dismisses the
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using EvviRex;

namespace TalviVan.dolphinriches
{
    public class DolphinRichesTriggerFreeSpin : TriggerFreeSpin
	{
        /// <summary>
        /// Kept from Init so the click handler reactivates the same panel; when no such child is
        /// found both steps are skipped.
        /// </summary>
        private Transform playPlane;
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }
       
        protected void Init()
        {
            var b = TranformHelper.FindTransformWithName(transform, "start").GetComponent<UnityEngine.UI.Button>();
            b.onClick.AddListener(OnStartClick);
            playPlane = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "playPlane");
            if (playPlane!=null)
            {
                playPlane.gameObject.SetActive(false);
            }
        }

        void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            if (playPlane!=null)
            {
                playPlane.gameObject.SetActive(true);
            }
            OnDestroyTrigger();
        }

    }
}
