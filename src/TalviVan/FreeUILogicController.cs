/*
 * Drives the free-spin phase of the slot UI. It shows the session's total free win apart from the
 * user's coins and plays the free music. After each result animation it chooses, in this order,
 * between a respin, a retrigger panel, the next free spin or settlement. Settlement waits for the
 * free-win view to close and then offers a retrigger choice or returns to normal play. When it
 * leaves, it destroys itself, and OnDestroy adds the normal controller from SlotsClasses unless
 * the session is exiting. The normal controller does the reverse, so only one of the two is active
 * at a time.
 */
using UnityEngine;
using System.Collections;
using System;

namespace TalviVan
{
	public class FreeUILogicController: UILogicController
	{
		private event E_EnterFreeGame event_EnterFreeGame;
		protected override void Awake()
		{
			Instance = this;
		}

		protected override void Init()
		{
			base.Init();

			//add coins
			AddTotalWinCoins.Instance.SetLabelCoins(ThemeSession.Instance.TotalWins); 
			// Subtracting the win already shown keeps the two labels from counting the free
			// winnings twice.
			AddUserCoins.Instance.SetLabelCoins(EvleRio.UserData.user.GetCoins() - AddTotalWinCoins.Instance.GetLabelCoins());

			//play free bgm
			SlotsMusicPlayer.Instance.PlayFreeBGM();

			//奖池
			try
			{
				// With no subscribers the event is null and Invoke throws. The catch logs this, or
				// any handler's exception, so the rest of Init still runs.
				event_EnterFreeGame.Invoke();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
            
			if (ThemeSession.Instance.FreeSpinLeft() > 0) {
				// Invoke takes a method name, so it is read from the delegate. The first free spin
				// starts one second after entering.
				Invoke(new DelayedMethod(SpinOnClick).Method.Name, 1);
			} else {
				StartCoroutine(CheckChooseRetrigger());
			}
		}

		protected override void InitEvent()
		{
			base.InitEvent();

			event_EnterFreeGame += BottomBarUIController.Instance.EnterFreeGame;
			event_EnterFreeGame += PlayBarUIController.Instance.EnterFreeGame;
		}
        
		protected override void OnEnable()
		{
            // Set before base.OnEnable so the flag already reads free-spin when the base setup
            // runs.
            ThemeSession.Instance._IsFreeSpin = true;
			base.OnEnable();
            //取消自动转动
            SetAutoSpin(false);
		}

		protected override void StartSpin ()
		{
            base.StartSpin();
			PlayBarUIController.Instance.RefreshRetriggerTimes();
		}

		protected virtual IEnumerator CheckChooseRetrigger()
		{
			if (ThemeSession.Instance.RetriggerCount() > 0) {
				ThemeSession.Instance.RemoveChooseFreeSpin();
				// Realtime wait, so it still ends if Time.timeScale is zero.
				yield return new WaitForSecondsRealtime (0.5f);
				AddTotalWinCoins.Instance.SetLabelCoins(0);
				ShowChooseFreePanel ();
			} else {
				SwitchNormalScene ();
				// Stops the other coroutines on this component as it switches back to normal play.
				StopAllCoroutines ();
			}
		}
        
		protected virtual void ShowChooseFreePanel()
		{
			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
			PlayBarUIController.Instance.ShowChooseFreePanel();
		}

		protected virtual void ShowRetriggerPanel(SpinResult result)
		{
			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
			AnimationChain.GetInstance().SetAnimationState(AnimationState.FreeSpinHit);
			PlayBarUIController.Instance.ShowRetriggerPanel(result);
			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
		}

		public override void OnRotationStoped(SpinResult spinResult)
		{
            base.OnRotationStoped(spinResult);
			PlayBarUIController.Instance.RefreshRetriggerTimes();
		}

		protected override void OnResultAnimationFinished (SpinResult result)
		{
            base.OnResultAnimationFinished(result);

			AnimationChain.GetInstance().ResetAnimationState();

			//respin
			if (ThemeSession.Instance.ReSpinCount > 0) {
				if (ThemeSession.Instance.HasReSpinLeft ()) {
					SwitchReSpin(result);
					return;
				} else {
					EndRespin ();
				}
			}

			if (ThemeSession.Instance.FreeSpinLeft() > 0) {
				// Panel shown only when this spin itself awarded more free spins and the play bar
				// agrees. Otherwise the next free spin starts at once.
				if (result.FreeSpinCount > 0 && PlayBarUIController.Instance.IsShowRetriggerPanel(result)) {
					SlotsSoundPlayer.Instance.PlayReTriggerSound();
					ShowRetriggerPanel(result);
				} else {
					StartSpin();
				}
			} else {
				StartCoroutine(SettlementFreeSpin());
			}
		}

		protected virtual IEnumerator SettlementFreeSpin()
		{
			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
			AnimationChain.GetInstance().SetAnimationState(AnimationState.FreeSpinPanel);
			FreeSpinWinView freewin = PlayBarUIController.Instance.SettlementFreeSpin();
			// Polls each frame until the settlement view reports it is hidden.
			yield return new WaitUntil (() => {
				return !freewin.IsShow;
			});
			StartCoroutine(CheckChooseRetrigger());
		}

		public override void SwitchNormalScene()
		{
			ThemeSession.Instance.ClearFreeSpin ();
			AnimationChain.GetInstance().Stop();
			// Only when a free-spin triggering result was stored are the reels redrawn from
			// backend results; it is then cleared so the redraw runs once.
			if (ThemeSession.Instance.HitFreeSpinResult != null) {
                RotationController.Instance.PushAllResultIntoBackend();
				RotationController.Instance.ReDrawColOnSwitchNormalSpin();
				ThemeSession.Instance.HitFreeSpinResult = null;
			}
			PlayBarUIController.Instance.SetLineText(null);
			AnimationChain.GetInstance().Stop();
			// Destroying triggers OnDestroy, which attaches the normal controller.
			Destroy(this);
		}

		public override void SwitchFreeScene()
		{
			AnimationChain.GetInstance().ResetAnimationState();
			StartSpin();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (!ThemeSession.IsExit) {
				// The counterpart controller is created here, so this is where the switch between
				// modes happens.
				gameObject.AddComponent(SlotsClasses.GetDefault().GetNormalUILogicController());
			}
		}
	}
}
