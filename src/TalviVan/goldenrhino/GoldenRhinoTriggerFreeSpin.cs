/*
 * Shows the free spin award panel used for fewer than 20 spins. Init writes FreeSpinCount into the
 * times label and hides playPlane. The start button switches the BackGround object's
 * UILogicController to the free scene, shows playPlane again and closes the panel. Start calls
 * Init itself after base.Start, so the labels are filled before the first click.
 */
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoTriggerFreeSpin : TriggerFreeSpin
	{
		private Transform playPlane;

		protected override void Start() 
		{
			base.Start();
			Init();
		}

		protected override void Init()
		{
			Text  freeSpinCount = TranformHelper.FindTransformWithName(transform,"times").GetComponent<Text>();
			freeSpinCount.text = ThemeSession.Instance.FreeSpinCount().ToString();
			Debug.Log("freespin_count:" + freeSpinCount + "     ThemeSession.Instance.FreeSpinCount:" + ThemeSession.Instance.FreeSpinCount());
			Button startBtn = TranformHelper.FindTransformWithName(transform,"start").GetComponent<Button>();
			startBtn.onClick.AddListener(()=>{
				OnStartClick();
			});

			playPlane = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform,"playPlane");
			if(playPlane != null)
			{
				playPlane.gameObject.SetActive(false);
			}
		}

		void OnStartClick()
		{
			GameObject.Find ("BackGround").GetComponent <UILogicController> ().SwitchFreeScene ();

			if(playPlane != null)
			{
				playPlane.gameObject.SetActive(true);
			}

			OnDestroyTrigger();
		}
	}
}
