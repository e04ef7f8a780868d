/*
 * Scale-in and scale-out helpers for popup panels using iTween. The show methods activate the
 * object, set its scale to zero, tween it up with easing, and move it to the last sibling so it
 * draws above its siblings. The target scale comes from DynamicAdaptation when the current theme
 * config's resolution height is exactly 1080 and is (1,1,1) otherwise, except in
 * PopupsToOriginScale, which returns to the object's own scale. JackpotPopup is an instance method
 * because it runs a coroutine that follows the scale-in with an endless pulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvleRio;

namespace TalviVan
{
	public class Popup : MonoBehaviour
	{
		//注意，该方法可能会出现bug，因为动态比例变换，可能会出现弹窗过大的方法
		//可用jackpotpop为例
		public static void Popups (GameObject gameObject,float time,float delay = 0f){
			// The target is computed before localScale is set to zero below.
			Vector3 v3=DynamicAdaptation.GetScaleVector3(gameObject.transform);
			gameObject.SetActive(true);
			gameObject.transform.localScale=new Vector3(0f,0f,0f);
			if (ThemeConfigPool.GetCurrentConfig ().resolution.Height != 1080) {
				Vector3 val = new Vector3 (1f, 1f, 1f);
				iTween.ScaleTo(gameObject, iTween.Hash("scale",val,"delay",delay,"time",time,"easetype","easeInQuart"));
			} else {
				iTween.ScaleTo(gameObject, iTween.Hash("scale",v3,"delay",delay,"time",time,"easetype","easeInQuart"));
			}
			// Runs right away, not after the tween, so the popup is on top from the first frame.
			gameObject.transform.SetAsLastSibling();

		}

		// 没有动态变化的弹窗方法
		public static void PopupsToOriginScale (GameObject gameObject,float time,float delay){
			gameObject.SetActive(true);
			// The current scale is read before zeroing so the popup grows back to its authored
			// size.
			Vector3 v3=gameObject.transform.localScale;
			gameObject.transform.localScale=new Vector3(0f,0f,0f);
			iTween.ScaleTo(gameObject, iTween.Hash("scale",v3,"delay",delay,"time",time,"easetype","easeInQuart"));
			gameObject.transform.SetAsLastSibling();
		}
		public static void PopupsUniform (GameObject gameObject, float time, float delay)
		{
			Vector3 v3 = DynamicAdaptation.GetScaleUniform (gameObject.transform);
			gameObject.SetActive (true);
			gameObject.transform.localScale = new Vector3 (0f, 0f, 0f);
			if (ThemeConfigPool.GetCurrentConfig ().resolution.Height != 1080) {
				Vector3 val = new Vector3 (1f, 1f, 1f);
				iTween.ScaleTo (gameObject, iTween.Hash ("scale", val, "delay", delay, "time", time, "easetype", "easeInQuart"));
			} else {
				iTween.ScaleTo (gameObject, iTween.Hash ("scale", v3, "delay", delay, "time", time, "easetype", "easeInQuart"));
			}
			gameObject.transform.SetAsLastSibling ();
		}
		public static void HidePopups(GameObject gameObject,float time){
			if (ThemeConfigPool.GetCurrentConfig ().resolution.Height != 1080) {
				// Snaps to the full adapted scale before shrinking. The same per-transform
				// percentage is used on all three axes.
				gameObject.transform.localScale = new Vector3 (1 * DynamicAdaptation.GetScalePercentageFor1280 (gameObject.transform), 1 * DynamicAdaptation.GetScalePercentageFor1280 (gameObject.transform), 1 * DynamicAdaptation.GetScalePercentageFor1280 (gameObject.transform));
			} else {
				Vector3 v3 = DynamicAdaptation.GetScaleVector3 (gameObject.transform);
				gameObject.transform.localScale = v3;
			}
			// Only shrinks the object; it stays active at zero scale.
			iTween.ScaleTo(gameObject, iTween.Hash("scale",new Vector3(0f,0f,0f),"time",time,"easetype","easeInQuart"));

		}

		#region jackpot弹出方法
		public void JackpotPopup(GameObject vipJackpot, float time, float scale)
		{
			// The coroutine needs this component to be enabled on an active object.
			vipJackpot.transform.localScale=Vector3.zero;
			StartCoroutine(VipJackpotPopup(vipJackpot, time, scale));
		}

		private IEnumerator VipJackpotPopup(GameObject vipJackpot, float time, float scale)
		{

			iTween.ScaleTo(vipJackpot, iTween.Hash("scale",new Vector3(scale,scale,scale),"time",time,"easetype","easeInQuart"));
			// Waits out the scale-in tween before starting the pulse so the two tweens do not
			// overlap.
			yield return new WaitForSeconds(time);
			// Ping-pongs between the reached scale and 0.1 larger every half second with no end.
			iTween.ScaleTo(vipJackpot, iTween.Hash("scale",new Vector3(scale+0.1f,scale+0.1f,scale+0.1f),"time",0.5f,"easetype",iTween.EaseType.linear,"LoopType",iTween.LoopType.pingPong));
		}
		#endregion
		//bigwin弹窗方法，试玩环境下进行了缩放比例调整
		public static void BigWinPopups (GameObject gameObject,float time,float delay){
			gameObject.SetActive(true);
			gameObject.transform.localScale=new Vector3(0f,0f,0f);
			// Uses one uniform factor on all axes, with an elastic ease that overshoots the target
			// before settling.
			iTween.ScaleTo(gameObject, iTween.Hash("scale",new Vector3(DynamicAdaptation.GetScalePercentage(),DynamicAdaptation.GetScalePercentage(),DynamicAdaptation.GetScalePercentage()),"delay",delay,"time",time,"easeType",iTween.EaseType.easeInOutElastic));
			gameObject.transform.SetAsLastSibling();

		}

		//FreeSpin的弹出方法暂时没用
		public static void TriggerFreeSpinPopups(){

		}	
		//试玩环境下点击freenum,弹窗出现的方法
		public static void StatementFreespinPopups(){
		}


	}
}
