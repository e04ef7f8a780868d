/*
 * Shows a retrigger panel with the number of extra free spins for 2.5 seconds and hides playPlane
 * while it is up. SetSpinResult must run before Start, because Init reads the result's
 * FreeSpinCount; the play bar controller sends it by message after base.ShowRetriggerPanel. Stop
 * waits in real time, so Time.timeScale does not change the delay.
 */
using System.Collections;
using System.Collections.Generic;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoExtraFreeSpin : TriggerFreeSpin
	{
		private SpinResult spinResult;
		private Transform playPlane;

		protected override void Start() 
		{
			base.Start();
			Init();
		}

		protected override void Init()
		{
			playPlane = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform,"playPlane");
			if(playPlane != null)
			{
				playPlane.gameObject.SetActive(false);
			}

			Text freeSpinCount = TranformHelper.FindTransformWithName(transform,"count").GetComponent<Text>();
			freeSpinCount.text = spinResult.FreeSpinCount.ToString();

			StartCoroutine(Stop());
		}

		public void SetSpinResult(SpinResult result)
		{
			spinResult = result;
		}

		IEnumerator Stop()
		{
			yield return new WaitForSecondsRealtime(2.5f);

			if(playPlane != null)
			{
				playPlane.gameObject.SetActive(true);
			}

			Destroy(gameObject);
		}
	}
}
