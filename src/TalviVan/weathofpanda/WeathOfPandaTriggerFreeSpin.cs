/*
 * Runs the free-spin trigger popup. Start adds a fade-in to the first child, runs the base start,
 * then wires the "start" button and hides the base panel's "playPlane". Clicking start switches
 * the "BackGround" controller to the free scene, shows playPlane again and destroys the trigger.
 */
using UnityEngine;
using TalviVan;
using UnityEngine.UI;

namespace TalviVan.weathofpanda
{
	public class WeathOfPandaTriggerFreeSpin : TriggerFreeSpin
	{
        private Transform playPlane;
		protected override void Start ()
		{
			transform.GetChild (0).gameObject.AddComponent<CountFreeSpinFadeIn> ();
			base.Start ();
			Init ();
		}
		protected override void Init()
		{
			Button btn = TranformHelper.FindTransformWithName (transform, "start").GetComponent<Button> ();
			btn.onClick.AddListener (() => {
				OnStartClick ();
			});
            // The lookup result is null-checked here and in OnStartClick, so a base panel without
            // playPlane still works.
            playPlane = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "playPlane");
            if (playPlane != null)
            {
                playPlane.gameObject.SetActive(false);
            }
		}

		void OnStartClick()
		{
			GameObject.Find ("BackGround").GetComponent<UILogicController> ().SwitchFreeScene ();
            if (playPlane != null)
            {
                playPlane.gameObject.SetActive(true);
            }
			OnDestroyTrigger ();
		}
	}
}
