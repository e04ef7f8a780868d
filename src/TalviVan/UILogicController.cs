using System;
using System.Collections;
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// The rules of a round of a theme (normal or free spins): it starts the spins, hands the reels'
    /// events to the bars, plays the result animations and then lets the round decide what comes
    /// next. It sits on the BackGround beside the ThemeController.
    /// </summary>
    public class UILogicController : MonoBehaviour
    {
        public static UILogicController Instance { get; protected set; }

        /// <summary>
        /// Raised each time a round's controller is enabled.
        /// </summary>
        public static event Action<UILogicController> OnUILogicEnableEvent;

        public bool IsAutoSpin { get; private set; }

        protected virtual void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The bars get their controllers after this one is added, so the round is set up here.
        /// </summary>
        private void Start()
        {
            InitEvent();
            Init();
        }

        protected virtual void Init()
        {
            PlayingScene.Instance.SetStaticUI();
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
        }

        protected virtual void InitEvent()
        {
        }

        protected virtual void OnEnable()
        {
            if (OnUILogicEnableEvent != null)
            {
                OnUILogicEnableEvent(this);
            }
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void SpinOnClick()
        {
            StartSpin();
        }

        protected virtual void StartSpin()
        {
            ThemeController.Instance.StartSpin();
        }

        /// <summary>
        /// Spins now when the reels are still, as auto spin and max bet do.
        /// </summary>
        public void AutoStartSpin()
        {
            if (RotationController.Instance.Status == SpinState.STATUS_IDLE)
            {
                StartSpin();
            }
        }

        public void DoFastStop()
        {
            ThemeController.Instance.StopSpinQuickly();
        }

        public bool CheckUserCoinsEnough()
        {
            return EvleRio.UserData.user.GetCoins() >= ThemeSession.Instance.TotalBets;
        }

        /// <summary>
        /// Only keeps the flag: the bottom bar's auto buttons call this.
        /// </summary>
        public void SetAutoSpin(bool auto)
        {
            IsAutoSpin = auto;
        }

        public bool GetAutoStatus()
        {
            return IsAutoSpin;
        }

        public void OnTotalBetChanged(int index)
        {
            PlayBarUIController.Instance.OnTotalBetChanged(index);
            if (JackPotUIController.GetInstance() != null)
            {
                JackPotUIController.GetInstance().RefreshJackpotBarOnBetChange();
            }
        }

        /// <summary>
        /// A new spin ends the last result's animations.
        /// </summary>
        public virtual void OnRotationStart()
        {
            AnimationChain.GetInstance().Stop();
            BottomBarUIController.Instance.OnRotationStart();
            PlayBarUIController.Instance.OnRotationStart();
        }

        public virtual void OnSpinResult(SpinResult spinResult)
        {
            BottomBarUIController.Instance.OnSpinResult(spinResult);
            if (spinResult != null && JackPotUIController.GetInstance() != null)
            {
                JackPotUIController.GetInstance().RefreshJackpotBarOnSpinResult(spinResult);
            }
        }

        /// <summary>
        /// Shows the result's level and animations, then hands it to OnResultAnimationFinished. A
        /// failed spin (no result) only gives the spin button back.
        /// </summary>
        public virtual void OnRotationStoped(SpinResult spinResult)
        {
            BottomBarUIController.Instance.OnRotationStoped(spinResult);
            PlayBarUIController.Instance.OnRotationStoped(spinResult);
            if (spinResult == null)
            {
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
                return;
            }
            if (UserLevChange.Instance != null)
            {
                UserLevChange.OnRefreshLevel(spinResult);
            }
            StartCoroutine(PlayResultAnimation(spinResult));
        }

        private IEnumerator PlayResultAnimation(SpinResult spinResult)
        {
            AnimationChain chain = AnimationChain.GetInstance();
            yield return chain.StartCoroutine(chain.Play(spinResult));
            OnResultAnimationFinished(spinResult);
        }

        protected virtual void OnResultAnimationFinished(SpinResult result)
        {
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
        }

        public virtual void SwitchFreeScene()
        {
        }

        public virtual void SwitchNormalScene()
        {
        }

        /// <summary>
        /// Plays the next re-spin of the result.
        /// </summary>
        protected void SwitchReSpin(SpinResult result)
        {
            PlayBarUIController.Instance.SwitchReSpin(result);
            SwitchRotation(result);
            StartSpin();
        }

        protected void EndRespin()
        {
            ThemeSession.Instance.EndReSpin();
            // The held reels are let go, so the next spin turns them all.
            ThemeSession.Instance.ClearReSpinData();
            SwitchRotation(ThemeSession.Instance.SpinResult);
        }

        /// <summary>
        /// A theme with both reel kinds plays its re-spins on the grid and the rest on the classic reels.
        /// </summary>
        protected virtual void SwitchRotation(SpinResult result)
        {
            if (ThemeConfigPool.GetCurrentConfig().rotationType != RotationType.ClassicAndGrid)
            {
                return;
            }
            if (ThemeSession.Instance.HasReSpinLeft())
            {
                PlayBarUIController.Instance.SwitchToGridRotation(result);
                ThemeController.Instance.SetRotationController(PlayBarUIController.Instance.GetGridRotationController());
                ThemeController.Instance.ResetGridResult(result);
            }
            else
            {
                PlayBarUIController.Instance.SwitchToClassicRotation(result);
                ThemeController.Instance.SetRotationController(PlayBarUIController.Instance.GetClassicRotationController());
                ThemeController.Instance.ResetClassicResult(result);
            }
        }
    }
}
