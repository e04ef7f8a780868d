/*
 * Plays the respin trigger when the session reports a respin hit. The spin button is disabled, a
 * 4.5 s animation runs, and 3 s in, a start panel appears whose frame scales open. Play keeps
 * waiting after the base sequence until the panel's start button is pressed. The click stops the
 * player, hands the spin result to the play bar's HitRespin and starts the respin music.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyRespinHitPlayer : RespinHitPlayer
	{
		const float ANIMATION_TIME = 4.5f;
		Transform respinFrame;

		GloriousLibertyPlayBarUIController playBarCtrl;
		GameObject respinStart;
		/// <summary>
		/// Cleared at the start of Play and set only by the start button.
		/// </summary>
		protected bool IsFinished;
		/// <summary>
		/// The minimum, maximum and animation times are all 4.5 s.
		/// </summary>
		protected override float GetMinimumPlayingTime ()
		{
			return ANIMATION_TIME;
		}

		protected override float GetMaximumPlayingTime ()
		{
			return ANIMATION_TIME;
		}

		protected override float GetAnimationTime ()
		{
			return ANIMATION_TIME;
		}

		protected override bool IsReady ()
		{
			return ThemeSession.Instance.IsHitRespin ();
		}

		protected override List<ItemImage> GetAllBonus ()
		{
			// Also caches the play bar that the start button handler uses.
			playBarCtrl = (GloriousLibertyPlayBarUIController)PlayBarUIController.Instance;
			return playBarCtrl.BonusList;
		}

		public override IEnumerator Play ()
		{
			
			if (!IsReady ()) {
				yield break;
			}
			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
			IsFinished = false;
			yield return base.Play ();
			yield return new WaitUntil (() => {
				return IsFinished;
			});
		}

		protected override void PlayAnimation ()
		{
			SlotsSoundPlayer.Instance.Play ("six_bonus");
			base.PlayAnimation ();
			StartCoroutine (PlayFrameAnimation ());

		}
		IEnumerator PlayFrameAnimation()
		{
			yield return new WaitForSeconds (3f);
			var go = SlotsResourcesLoader.GetGameObject (string.Format ("{0}__prefabs__respinstart", EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()));
			respinStart = Instantiate (go, PlayBarUIController.Instance.TopView);
			SlotsSoundPlayer.Instance.Play ("respin_start", respinStart);
			respinFrame = TranformHelper.FindTransformWithName (respinStart.transform, "frame");
			// The frame opens from zero height to full adaptive scale in 0.5 s. Stop reverses this
			// and delays destruction by 0.5 s so the shrink can finish.
			respinFrame.transform.localScale = new Vector3 (1, 0, 1);
			iTween.ScaleTo (respinFrame.gameObject, new Vector3 (1, 1, 1)*DynamicAdaptation.GetScalePercentageX(transform), 0.5f);

			var start_button = TranformHelper.FindTransformWithName (respinFrame.transform,"start").GetComponent<Button>();
			if (start_button != null) {
				start_button.onClick.AddListener (()=> {
					IsFinished=true;
					Stop ();
					playBarCtrl.HitRespin ((GloriousLibertySpinResult)spinResult);
					SlotsMusicPlayer.Instance.PlaySpecialBGM ("bgm_respin");
				});
			}
		
		}
		public override void Stop ()
		{
			if (respinStart!=null) {
				iTween.ScaleTo (respinFrame.gameObject, new Vector3 (1, 0, 1), 0.5f);
				Destroy (respinStart.gameObject,0.5f);
			}
			base.Stop ();
		}
		Image CreateImage(string name, Transform tf,Vector3 pos, string spritePath)
		{
			Image  Img = Instantiate (SlotsPrefabs.image, tf);
			Img.GetComponent<RectTransform> ().localPosition = pos;
			Img.name = name;
			Img.overrideSprite=SlotsResourcesLoader.GetSprite(spritePath);
			Img.SetNativeSize ();
			return Img;

		}
	}
}
