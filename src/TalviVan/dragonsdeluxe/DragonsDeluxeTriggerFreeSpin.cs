/*
 * Choose-your-free-spins popup. Start adds a fade-in, plays the choose music and calls Init, which
 * wires one button per count in ChooseCount plus a random button that sends 0. A fixed pick saves
 * a matching wild id in PlayerPrefs and sends the count; a random pick saves id 19, sends 0 and
 * starts a rolling-number animation. On a successful server reply, ReceiveData updates the
 * free-spin count and switches to the free scene, after a reveal for random picks; on failure
 * every button is turned back on.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EvviRex;

namespace TalviVan.dragonsdeluxe
{
	public class DragonsDeluxeTriggerFreeSpin : TriggerFreeSpin {
		private UnityEngine.UI.Button mButton_Choose_Random;
        private UnityEngine.UI.Image time;
        private UnityEngine.UI.Image substiting;
        /// <summary>
        /// Set by a random pick so ReceiveData plays the reveal before switching scenes; cleared
        /// when the server reports failure.
        /// </summary>
        private bool isRundom;
        /// <summary>
        /// Both animations are built in PlayRandomAnimation and stopped in ReceiveData's random
        /// branch.
        /// </summary>
        private FrameAnimation timeAni;
        private FrameAnimation substitingAni;
        /// <summary>
        /// Counts offered to the player; each must match a child named
        /// free_choose_btn_&lt;count&gt;, for example free_choose_btn_13, because Init and
        /// ButtonOnClick look the buttons up by that name.
        /// </summary>
        private int[] ChooseCount = new int[] { 6, 10, 13, 15, 20, 25 };

		protected override void Start (){
            transform.GetChild(0).gameObject.AddComponent<ChooseFreeSpinFadeIn>();
            base.Start ();
			SlotsMusicPlayer.Instance.PlaySpecialBGM ("choose_bgm");
            Init ();
		}

		protected override void Init(){

			for (int i = 0; i < ChooseCount.Length; i++) {
				var count = ChooseCount [i];
				var temp_service_button=TranformHelper.FindTransformWithName (transform, "free_choose_btn_" +count).GetComponent<UnityEngine.UI.Button> ();
				// count is a new local on each pass, so each lambda captures its own value, not
				// the loop variable.
				temp_service_button.onClick.AddListener(() => ButtonOnClick (count));
			}
	
			mButton_Choose_Random=TranformHelper.FindTransformWithName (transform, "free_choose_btn_random").GetComponent<UnityEngine.UI.Button> ();
			// 0 marks the random choice in ButtonOnClick and is the count sent to the server.
			mButton_Choose_Random.onClick.AddListener (() => ButtonOnClick (0));
		}

		private void ButtonOnClick(int chooseCount){
			try{
				if (chooseCount == 0) {
					SendRandomChoose (chooseCount);
					// The fixed buttons become non-interactable and the random button's component
					// is disabled, so no second choice can be made while the reply is pending.
					foreach (var temp_count in ChooseCount) {
						TranformHelper.FindTransformWithName (this.transform, "free_choose_btn_" + temp_count).GetComponent<UnityEngine.UI.Button> ().interactable = false;
					}
					mButton_Choose_Random.enabled = false;

				}else{
					this.SendUserChoose (chooseCount);
					foreach (var temp_count in ChooseCount) {
						// The chosen button is disabled rather than made non-interactable, so it
						// stops responding without taking the disabled look the other buttons get.
						if(temp_count==chooseCount){
							TranformHelper.FindTransformWithName (this.transform, "free_choose_btn_" + temp_count).GetComponent<UnityEngine.UI.Button> ().enabled=false;
						}else{
							TranformHelper.FindTransformWithName (this.transform, "free_choose_btn_" + temp_count).GetComponent<UnityEngine.UI.Button> ().interactable=false;
						}
					}
					mButton_Choose_Random.enabled=false;
					UnityEngine.UI.Image[] images = mButton_Choose_Random.transform.GetComponentsInChildren<UnityEngine.UI.Image>();
					foreach (var img in images)
					{
						// Dims every image under the random button to 0.3 gray, marking it as not
						// chosen.
						img.color =new UnityEngine.Color(0.3f, 0.3f, 0.3f);

					}
				}
			}catch(System.Exception e){
				// If a lookup or send throws, every button in the popup is disabled and the count
				// goes straight to the base, skipping SaveChooseResult, so a choice is still sent.
				Debug.LogException (e);
				var buttons = this.gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
				foreach (var button in buttons) {
					button.enabled = false;
				}
				base.SendUserChoose (chooseCount);
			}
		}

		/// <summary>
		/// Saves the wild id for this count before the base sends the choice.
		/// </summary>
		protected override void SendUserChoose(int FreeSpinCount){
			Debug.Log ("选择的freespin次数为："+FreeSpinCount);
			SaveChooseResult (FreeSpinCount);
			base.SendUserChoose (FreeSpinCount);
		}

		/// <summary>
		/// Marks isRundom before sending so ReceiveData takes the reveal path, then starts the
		/// animation; the 0 goes straight to the base, so SaveChooseResult does not run.
		/// </summary>
		protected void SendRandomChoose(int FreeSpinCount)
		{
			Debug.Log("进入SendRandomChoose");
			isRundom = true;
			base.SendUserChoose(FreeSpinCount);
            StartCoroutine(PlayRandomAnimation(FreeSpinCount));
		}

		protected IEnumerator PlayRandomAnimation(int freeSpinCount)
		{
			Debug.Log("进入PlayRandomAnimation");
			// Random picks store wild id 19, which DragonsDeluxeSpinResult and the normal-scene
			// controller later read.
			PlayerPrefs.SetInt("free_wild_id", 19);
			yield return new WaitForSeconds(0.5f);
			// These fields are first set here, after a 0.5 s wait; ReceiveData's random branch
			// waits 3 s before stopping the animations and changing the sprites.
			time = TranformHelper.FindTransformWithName(transform, "times_Image").GetComponent<UnityEngine.UI.Image>();
			substiting = TranformHelper.FindTransformWithName(transform, "substiting_image").GetComponent<UnityEngine.UI.Image>();
            timeAni = SymbolAnimationBuilder.BuildFrameAnimation(time, "shuzi");
            timeAni.SetRecover(false);
            timeAni.Play(3f,0f,1);
            substitingAni = SymbolAnimationBuilder.BuildFrameAnimation(substiting, "beishu");
            substitingAni.SetRecover(false);
            substitingAni.Play(3f,0f,1);
        }

		public override void OnChooseFreeSpin (ReceiveMessage message)
		{
			if (message.IsSucceed ()) {
				StartCoroutine (ReceiveData (message.Data));
			} else {
				Debug.LogError (message.ToString ());
				// Lets the player choose again.
				isRundom = false;
				// Both flags are restored because the click paths turn off enabled on some buttons
				// and interactable on others.
				foreach (var button in this.gameObject.GetComponentsInChildren<UnityEngine.UI.Button>()) {
					button.enabled = true;
					button.interactable = true;
				}
			}
		}

		/// <summary>
		/// Both paths update the current free spin's count from free_spin_count and switch the
		/// BackGround controller to the free scene; the random path first lets the animations run 3
		/// s, shows the result sprites and holds them 1 s. The trigger is destroyed afterwards
		/// either way.
		/// </summary>
		private IEnumerator ReceiveData(LitJson.JsonData data){
			if (!isRundom) {
				ThemeSession.Instance.UpdateRetriggerFreeSpin (ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinId (), JsonUtil.GetInt (data, "free_spin_count"));
				GameObject.Find ("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
			} else {
				yield return new WaitForSeconds(3f);
                timeAni.Stop();
                substitingAni.Stop();
                // Example: free_spin_count 13 loads <theme>/pops/free_13.
                time.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/pops/free_" + JsonUtil.GetInt(data, "free_spin_count"));
				substiting.overrideSprite = SlotsResourcesLoader.GetSprite(GetSubstitingSpriteName(data));
				yield return new WaitForSeconds(1f);
				ThemeSession.Instance.UpdateRetriggerFreeSpin (ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinId (), JsonUtil.GetInt (data, "free_spin_count"));
				GameObject.Find ("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
			}
			OnDestroyTrigger ();
		}

		/// <summary>
		/// Sums wild_multipliers and maps the total back to a count using the table below; for
		/// example, multipliers summing to 33 give choose_13_bottom. A total not in the table
		/// leaves free_count at 0, which gives choose_0_bottom.
		/// </summary>
		private string GetSubstitingSpriteName(LitJson.JsonData data){
			//6:85;  10:55; 13:33;15:23;20:16;25:10
			int[] wild_multipliers = JsonUtil.TransformJArrayToIntArray(JsonUtil.GetJsonData (data, "wild_multipliers"));
			int total = 0;
			int free_count = 0;
			for (int i = 0; i < wild_multipliers.Length; i++) {
				total += wild_multipliers [i];
			}
			if (total == 85) {
				free_count = 6;
			} else if (total == 55) {
				free_count = 10;
			} else if (total == 33) {
				free_count = 13;
			}  else if (total == 23) {
				free_count = 15;
			}   else if (total == 16) {
				free_count = 20;
			}   else if (total == 10) {
				free_count = 25;
			}

			return EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/pops/choose_" + free_count + "_bottom";
		}



		/// <summary>
		/// Maps each offered count to a wild id from 13 to 18 in ChooseCount order, so 15 stores
		/// 16; any other count, such as the random 0, leaves the saved id unchanged.
		/// </summary>
		protected  void  SaveChooseResult(int count){

			if (count == 6) {
				PlayerPrefs.SetInt ("free_wild_id", 13);
			} else if (count == 10) {
				PlayerPrefs.SetInt ("free_wild_id", 14);
			} else if (count == 13) {
				PlayerPrefs.SetInt ("free_wild_id", 15);
			}  else if (count == 15) {
				PlayerPrefs.SetInt ("free_wild_id", 16);
			}   else if (count == 20) {
				PlayerPrefs.SetInt ("free_wild_id", 17);
			}   else if (count == 25) {
				PlayerPrefs.SetInt ("free_wild_id", 18);
			}



		}
	}

}
