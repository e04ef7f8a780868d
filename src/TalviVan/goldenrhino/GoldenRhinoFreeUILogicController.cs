/*
 * Drives the free spin scene around a feature button and a choose panel. While 20 or more free
 * spins remain, a feature button is shown. Clicking it sets showFeature, and after the next spin's
 * animations OnAniFinished opens the choose panel and sets chooseDestroyed. That flag makes
 * StartSpin wait until the panel clears it through SetDestory(false). In a super session, the
 * remaining count is written to PlayerPrefs after each spin stops.
 */
using System.Collections;
using System.Collections.Generic;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoFreeUILogicController : FreeUILogicController
	{
		/// <summary>
		/// Static, so the choose panel writes TotalWins into it whenever it is not null.
		/// </summary>
		public static Text boundPrizeWons;

		private bool showFeature = false;
		private GameObject featureButton;
		private Coroutine startSpin;
		private bool isSuper = false;
		/// <summary>
		/// True while a choose panel is open; StartSpin waits for it to become false.
		/// </summary>
		private bool chooseDestroyed;

		protected override void Init() 
		{
			base.Init();

			// The button appears at 20 or more spins left, and OnRotationStart removes it when the
			// count reads below 21.
			if (ThemeSession.Instance.FreeSpinLeft () >= 20) 
			{
				featureButton = Instantiate(
					SlotsResourcesLoader.GetGameObject(
						EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/featurebutton"
					),
					PlayBarUIController.Instance.basePanel.transform.parent
				);
				featureButton.AddComponent<GoldenRhinoFeatureButton>();
				featureButton.transform.localScale = DynamicAdaptation.GetScaleVector3 (featureButton.transform);
			}

			// isSuper is decided once here from the stored count, which the choose panel writes
			// before switching scenes.
			if (GetSuperFreeSpinCount () > 0) 
			{
				Debug.LogWarning ("is Super Free");
				isSuper = true;
			}
		}

		public void ShowFeature(bool show)
		{
			showFeature = show;
		}

		protected override void StartSpin()
		{
			startSpin = StartCoroutine(WaitForDestroy());
		}

		/// <summary>
		/// Greys the spin button while a choose panel is open and resumes the base spin once the
		/// flag clears. The panel's handlers re-enable the spin button.
		/// </summary>
		IEnumerator WaitForDestroy()
		{
			if (chooseDestroyed == true) 
			{
				BottomBarUIController.Instance.RefreshSpinBtn (SpinBtnState.SPIN_DISABLE);
			}

			yield return new WaitUntil(()=> !chooseDestroyed);

			base.StartSpin ();
			StopCoroutine (startSpin);
		}

		public void SetDestory(bool destoryed)
		{
			chooseDestroyed = destoryed;
		}

		public override void OnRotationStart()
		{
			base.OnRotationStart();

			if(ThemeSession.Instance.FreeSpinLeft() < 21 && featureButton != null)
			{
				Destroy(featureButton);

				featureButton = null;
			}
		}

		protected override void OnResultAnimationFinished(SpinResult result) 
		{
			OnAniFinished (result);
		}

		/// <summary>
		/// Recreates the feature button if 20 or more spins remain and none exists, and opens the
		/// choose panel if one was requested, before the base handling. IsFrist(false) runs right
		/// after AddComponent and before the panel's Start, so the panel shows free scene values.
		/// </summary>
		void OnAniFinished(SpinResult result)
		{
			if (ThemeSession.Instance.FreeSpinLeft() >= 20 && featureButton == null) 
			{
				featureButton = Instantiate(
					SlotsResourcesLoader.GetGameObject(
						EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/featurebutton"
					),
					PlayBarUIController.Instance.basePanel.transform.parent
					);
				featureButton.AddComponent<GoldenRhinoFeatureButton>();
				featureButton.transform.localScale = DynamicAdaptation.GetScaleVector3 (featureButton.transform);
			}

			if (showFeature == true) 
			{
				GameObject chooseFreeSpinPanel = Instantiate(
					SlotsResourcesLoader.GetGameObject(
						EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/choose_triger_free"
					),
					PlayBarUIController.Instance.basePanel.transform.parent
				);
				chooseFreeSpinPanel.transform.SetAsLastSibling();
				chooseFreeSpinPanel.AddComponent<GoldenRhinoChooseFreeSpin> ().IsFrist (false);
				chooseDestroyed = true;
			}

			base.OnResultAnimationFinished(result);
		} 

		/// <summary>
		/// Adds the feature button on entering the free scene if enough spins remain and none
		/// exists.
		/// </summary>
		public override void SwitchFreeScene()
		{
			if (ThemeSession.Instance.FreeSpinLeft() >= 20 && featureButton == null) 
			{
				featureButton = Instantiate(
					SlotsResourcesLoader.GetGameObject(
						EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/featurebutton"
					),
					PlayBarUIController.Instance.basePanel.transform.parent
				);
				featureButton.AddComponent<GoldenRhinoFeatureButton>();
				featureButton.transform.localScale = DynamicAdaptation.GetScaleVector3 (featureButton.transform);
			}

			base.SwitchFreeScene();
		}

		/// <summary>
		/// In a super session, the stored super count follows the remaining spins after each stop.
		/// </summary>
		public override void OnRotationStoped(SpinResult spinResult)
		{
			base.OnRotationStoped(spinResult);

			if (isSuper == true) 
			{
				SetSuperFreeSpinCount (ThemeSession.Instance.FreeSpinLeft ());
			}
		}

		/// <summary>
		/// Falls back to 0, unlike the choose panel's getter.
		/// </summary>
		public int GetSuperFreeSpinCount()
		{
			return PlayerPrefs.GetInt("GoldenRhinoSuperFreeSpinCount",0);
		}

		void SetSuperFreeSpinCount(int value)
		{
			PlayerPrefs.SetInt("GoldenRhinoSuperFreeSpinCount",value);
		}
	}
}
