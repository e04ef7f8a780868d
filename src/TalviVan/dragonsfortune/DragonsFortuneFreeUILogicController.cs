/*
 * Free-scene controller that clears the session's hit free-spin result when returning to the
 * normal scene and, on a retrigger, hands the result to the extra-spins popup, then resumes
 * spinning once the popup is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortuneFreeUILogicController : FreeUILogicController {
		public override void SwitchNormalScene ()
		{
			ThemeSession.Instance.HitFreeSpinResult = null;
			base.SwitchNormalScene ();
		}

		/// <summary>
		/// The extra-spins popup needs the result for its count; the round goes on once it is gone.
		/// </summary>
		protected override void ShowRetriggerPanel (SpinResult result)
		{
			base.ShowRetriggerPanel (result);
			GameObject panel = PlayBarUIController.Instance.freeRetriggerPanel;
			panel.GetComponent<DragonsFortuneExtraTriggerFreeSpin> ().SetSpinResult (result);
			StartCoroutine (SpinAfter (panel));
		}

		private IEnumerator SpinAfter (GameObject panel){
			// WaitWhile checks every frame, and Unity's overloaded != treats a destroyed
			// GameObject as null, so the wait ends when the popup destroys itself after its 2.5 s
			// delay.
			yield return new WaitWhile (() => panel != null);
			StartSpin ();
		}
		
		private bool IsFullItemInHitColumn (int column, int itemId ,List<List<Item>> listItem){
			List<Item> items = listItem [column];
			for (int i = 0; i < items.Count; i++) {
				if (items [i].symbol.ItemID != itemId) {
					return false;
				}
			}
			return true;
		}
	}
}
