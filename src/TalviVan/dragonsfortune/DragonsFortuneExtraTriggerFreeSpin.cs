/*
 * Retrigger popup that shows the extra spin count. Start does not call Init; SetSpinResult stores
 * the result and runs it, writing FreeSpinCount into the "times" text and starting Stop. After 2.5
 * real-time seconds, Stop re-enables the spin button and destroys the popup; any error in Init
 * destroys it at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortuneExtraTriggerFreeSpin : TriggerFreeSpin {

		private SpinResult spinResult;
		
		protected override void Start (){
			base.Start ();
		}
		
		protected override void Init(){
			try{
				Text text = TranformHelper.FindTransformWithName (transform, "times").GetComponent<Text> ();
				text.text = spinResult.FreeSpinCount.ToString ();
				StartCoroutine(Stop());
			}catch(Exception e){
				Debug.LogError (e);
				UnityEngine.Object.Destroy (gameObject);
			}
		}
		
		public void SetSpinResult(SpinResult result){
			this.spinResult = result;
			Init ();
		}
		
		private IEnumerator Stop(){
			yield return new WaitForSecondsRealtime (2.5f);
			BottomBarUIController.Instance.RefreshSpinBtn (SpinBtnState.SPIN_ENABLE);
			UnityEngine.Object.Destroy (gameObject);
		}
	}
}
