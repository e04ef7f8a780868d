/*
 * Drives normal paid spins. StartSpin checks the user's coins unless a respin is pending.
 * OnRotationStart takes the bet off the coin label and schedules clearing the win label.
 * OnRotationStoped does that clearing at once instead. After the result animation it handles
 * respins, then either shows the free-spin trigger or animates the win into the coin label and
 * continues with autospin or the end-of-spin checks. SwitchFreeScene destroys this component, and
 * OnDestroy then adds the free controller unless the session is exiting, mirroring
 * FreeUILogicController.
 */
using UnityEngine;
using System;

namespace TalviVan
{
	public class NormalUILogicController: UILogicController
	{
		protected event E_EnterNormalGame event_EnterNormalGame;
		protected override void Awake()
		{
			Instance = this;
		}

		protected override void Init()
		{
			base.Init();

			SlotsMusicPlayer.Instance.PlayNormalBGM();

			// Leaves the label alone while a coin-add animation is running so it is not cut short.
			if(!AddUserCoins.Instance.isAddCoins){
                AddUserCoins.Instance.SetLabelCoins(EvleRio.UserData.user.GetCoins());
			}

			//jackpot
			try
			{
				// Same guard as the free controller: a null event or a throwing handler is logged
				// and Init carries on.
				event_EnterNormalGame.Invoke();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}

		}

		protected override void InitEvent()
		{
			base.InitEvent();
			event_EnterNormalGame += BottomBarUIController.Instance.EnterNormalGame;
			event_EnterNormalGame += PlayBarUIController.Instance.EnterNormalGame;
		}

		protected override void OnEnable()
		{
            // Set before base.OnEnable so the base already sees normal mode.
            ThemeSession.Instance._IsFreeSpin = false;
			base.OnEnable ();
            ThemeSession.Instance.EndNormalSpin();
		}

        protected override void StartSpin()
        {
            // Stops any running coin animation before the coins are checked.
            AddUserCoins.Instance.StopAddCoins();

			// Respins are already paid, so the coin check and shop prompt are skipped.
			if(ThemeSession.Instance.HasReSpinLeft ()){
				base.StartSpin();
			}
			else
			{
					//校验有效性
					BottomBarUIController.Instance.CheckUserCoins();
					if (!CheckUserCoinsEnough())
					{
						ShopPanel shopPanel= GameObject.FindObjectOfType<ShopPanel>();
						// If there is no ShopPanel in the scene, FindObjectOfType returns null and
						// this call throws.
						shopPanel.NoEnoughCoins();
						BottomBarUIController.Instance.SetAutoSpin(false);
						BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
						return;
					}
					base.StartSpin();
        }

        }

        public override void OnRotationStart()
        {
            base.OnRotationStart();

			// Only paid spins deduct the bet. In production the label is rebuilt from the user
			// data's coins, otherwise from the label's own value.
			if (ThemeSession.Instance.HasReSpinLeft () == false) {
				//减去下注金额
                if (ServerHelper.IsProduction()){
                    AddUserCoins.Instance.SetLabelCoins(EvleRio.UserData.user.GetCoins() - ThemeSession.Instance.TotalBets);
                }else{
                    AddUserCoins.Instance.SetLabelCoins(AddUserCoins.Instance.GetLabelCoins() - ThemeSession.Instance.TotalBets);
				}
			}
            
			// Clearing is delayed half a second after the reels start.
			Invoke(new DelayedMethod (ClearTotalWinLabel).Method.Name, 0.5f);

			//花钱，使其可以自由退出
			ThemeSession.Instance.EndNormalSpin();

        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            //如果CalcBoardCreditAsync执行完毕, ClearTotalWinLabel 0.5秒后执行, 会导致奖杯框没有足够时间预先出现, 这里手动检查
            CancelInvoke(new DelayedMethod(ClearTotalWinLabel).Method.Name);
            ClearTotalWinLabel();

            base.OnRotationStoped(spinResult);
           
        }

		void ClearTotalWinLabel()
		{
			
			// During a respin the shown win builds up, so it is not reset.
			if (ThemeSession.Instance.IsInRespin())
			{
				return;
			}
			//将赢钱清0
			AddTotalWinCoins.Instance.SetLabelCoins(0);

		}

		protected override void OnResultAnimationFinished(SpinResult result)
		{
            base.OnResultAnimationFinished(result);
            if (ThemeSession.Instance.ReSpinCount >0) {
                if(ThemeSession.Instance.HasReSpinLeft())
                {
                    AnimationChain.GetInstance().ResetAnimationState();
                    SwitchReSpin(result);
                    return;
                }else 
                {
                    EndRespin();
                }
            }
			// A free-spin hit shows its panel instead of paying out. The win is credited and
			// autospin continued only on the other branch.
			if (result.HasFreeSpin())
			{
				ShowFreeTriggerPanel(result);

			}else
			{
				// Animates the coin label up by the total-win target over 1.5 seconds.
				AddUserCoins.Instance.AddCoins(AddTotalWinCoins.Instance.GetTargetCoins(),1.5f,0f);
				AnimationChain.GetInstance().ResetAnimationState();
				//自动转动时
				if(IsAutoSpin)
				{
					StartSpin();
				}
				//非自动转动时
				else
				{
					RateUsOnSpinEnd(result);
				}
			}
		}


		protected virtual void ShowFreeTriggerPanel(SpinResult result)
		{
			//播放free文字及动画
			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
			AnimationChain.GetInstance().SetAnimationState(AnimationState.FreeSpinHit);
			PlayBarUIController.Instance.ShowFreeTriggerPanel(result);
		}

		public override void SwitchFreeScene(){
			PlayBarUIController.Instance.SetLineText (null);
			RotationController.Instance.ReSetContainer ();
			AnimationChain.GetInstance().Stop();
			//切换免费游戏时销毁
			Destroy(this);
		}

        void RateUsOnSpinEnd(SpinResult result)
        {
            //如果是theme游戏，暂时不需要弹出评价
            if (!string.IsNullOrEmpty(EvleRio.GameConfig.default_theme))
                return;
            
            //产品推广促销检查
            ProductPromotion.GetInstance().CheckPromotion("spin_end");

            //表现优异弹出评价框
            if ((int)result.WinType >= (int)RateData.GetInstance().win_type)
            {
                RateUsPop.OpenRateUsPop();
            }
        }

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (!ThemeSession.IsExit) {
				gameObject.AddComponent(SlotsClasses.GetDefault().GetFreeUILogicController());
			}
		}

    }
}
