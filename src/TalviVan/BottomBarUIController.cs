/*
 * Drives the bottom control bar of a slot screen. In Awake it looks up its buttons and labels by
 * name and wires their clicks to UILogicController, BaseSoundPlayer and the shop. The selected bet
 * is kept as an index into ThemeSession.Instance.TotalBetsList. ChangeTotalBet is the one place
 * that clamps that index, writes TotalBets, saves it and notifies UILogicController, and the Max,
 * plus, minus and mode-entry paths all go through it. RefreshSpinBtn sets which buttons are
 * visible and clickable for each SpinBtnState, and the rotation callbacks call it as a spin starts
 * and as its result arrives.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using EvleRio;

namespace TalviVan
{
    //底部菜单条
    public class BottomBarUIController : MonoBehaviour
    {
        //reference
        public static BottomBarUIController Instance;
        public Button mButton_Spin;
        public Button mButton_FastStop;

        public Button mButton_totalBet_Plus;
        public Button mButton_totalBet_Minus;

        public Button mButton_Auto_False;

        public Button mButton_Max;
        public Button mButton_Auto_True;

        public Button mButton_paytable;
        public Text label_total_Bet;
        public Text label_total_win;

        public GameObject payTable;
        public AddWinCoins total_win_coins;

        /// <summary>
        /// Position of the current bet in ThemeSession.Instance.TotalBetsList. ChangeTotalBet keeps
        /// it in 0..Length-1, while the plus and minus handlers may pass one step past either end
        /// for it to clamp.
        /// </summary>
        protected int bet_Index = 0;

        static UnityEngine.Events.UnityAction sr;

        private void Awake()
        {
            // Instance is set here and cleared in OnDestroy, so other code sees null once this bar
            // is gone.
            Instance = this;
            // The lookup must run before AddButtonEvents, because the listeners are attached to
            // the fields it fills.
            InitUIHolder();
            AddButtonEvents();
        }

        private void Start()
        {
            // Init runs in Start, after Awake, so subclass setup can rely on Instance and the
            // looked-up controls.
            Init();
        }

        protected virtual void Init()
        {

        }

        void InitUIHolder()
        {
            mButton_Spin = TranformHelper.FindTransformWithName(transform, "Button_Spin").GetComponent<Button>();
            mButton_FastStop = TranformHelper.FindTransformWithName(transform, "Button_FastStop").GetComponent<Button>();
            mButton_totalBet_Plus = TranformHelper.FindTransformWithName(transform, "Button_Plus").GetComponent<Button>();
            mButton_totalBet_Minus = TranformHelper.FindTransformWithName(transform, "Button_Minus").GetComponent<Button>();

            mButton_Auto_False = TranformHelper.FindTransformWithName(transform, "Button_Auto_false").GetComponent<Button>();
            mButton_Max = TranformHelper.FindTransformWithName(transform, "Button_Max").GetComponent<Button>();

            mButton_Auto_True = TranformHelper.FindTransformWithName(transform, "Button_Auto_true").GetComponent<Button>();
            mButton_paytable = TranformHelper.FindTransformWithName(transform, "Button_PayTable").GetComponent<Button>();

            label_total_Bet = TranformHelper.FindTransformWithName(transform, "Label_TotalBet").GetComponent<Text>();
            label_total_win = TranformHelper.FindTransformWithName(transform, "Label_Win").GetComponent<Text>();

            // AddTotalWinCoins is added only when missing; the label's own one is used otherwise.
            total_win_coins = label_total_win.gameObject.GetComponent<AddTotalWinCoins>();
            if (total_win_coins == null)
            {
                total_win_coins = label_total_win.gameObject.AddComponent<AddTotalWinCoins>();
            }
        }

        void AddButtonEvents()
        {
            mButton_totalBet_Plus.onClick.AddListener(() => TotalBet_PlusOnClick());
            mButton_totalBet_Minus.onClick.AddListener(() => TotalBet_MinusOnClick());
            mButton_Spin.onClick.AddListener(() => { BaseSoundPlayer.Instance.PlaySpinClick(); UILogicController.Instance.SpinOnClick(); });
            mButton_FastStop.onClick.AddListener(() => FastStopOnClick());
            mButton_paytable.onClick.AddListener(() => PaytableOnClick());

            // With enough coins, the auto-off button swaps to the auto-on button, tells
            // UILogicController and starts spinning. Otherwise it plays the same sound, starts the
            // shop's LoadOrOpen coroutine and shows a toast, and auto spin stays off.
            mButton_Auto_False.onClick.AddListener(() =>
            {
                if (UILogicController.Instance.CheckUserCoinsEnough())
                {
                    SetAutoSpin(true);
                    BaseSoundPlayer.Instance.PlayAuto();
                    UILogicController.Instance.AutoStartSpin();
                }
                else
                {
                    BaseSoundPlayer.Instance.PlayAuto();
                    ShopPanel shop = FindObjectOfType<ShopPanel>();
                    StartCoroutine(shop.LoadOrOpen());
                    PlatformHelper.GetPlatformHelper().Toast("Not enough coins!");
                }
            });

            mButton_Auto_True.onClick.AddListener(() =>
            {
                BaseSoundPlayer.Instance.PlayAuto();
                SetAutoSpin(false);
            });

            // Max jumps straight to the last bet and then starts a spin at once when coins
            // suffice. The coin check runs after ChangeTotalBet has written the new TotalBets.
            mButton_Max.onClick.AddListener(() =>
            {
                bet_Index = ThemeSession.Instance.TotalBetsList.Length - 1;
                BaseSoundPlayer.Instance.PlayMaxBet();
                ChangeTotalBet(bet_Index);

                if (UILogicController.Instance.CheckUserCoinsEnough())
                {
                    UILogicController.Instance.AutoStartSpin();
                }
                else
                {
                    ShopPanel shop = FindObjectOfType<ShopPanel>();
                    StartCoroutine(shop.LoadOrOpen());
                    PlatformHelper.GetPlatformHelper().Toast("Not enough coins!");
                }
            });
        }

        private void FastStopOnClick()
        {
            BaseSoundPlayer.Instance.PlayFastStopClick();
            UILogicController.Instance.DoFastStop();
        }

        private void PaytableOnClick()
        {
            PayTableController.instance.IsShow(true);
        }


        /// <summary>
        /// Plus and minus only step the index by one and leave bounds to ChangeTotalBet, so plus at
        /// the top re-selects the top bet.
        /// </summary>
        protected virtual void TotalBet_PlusOnClick()
        {
            BaseSoundPlayer.Instance.PlayBetChange();
            ChangeTotalBet(bet_Index + 1);
        }

        protected virtual void TotalBet_MinusOnClick()
        {
            BaseSoundPlayer.Instance.PlayBetChange();
            ChangeTotalBet(bet_Index - 1);
        }

        public void StopWinSound()
        {
            AudioSource audioSource = label_total_win.gameObject.GetComponent<AudioSource>();
            if (audioSource != null)
            {
                audioSource.Stop();
            }
        }

        /// <summary>
        /// Clamps the index and sets plus, minus and Max to match. With five bets, index 7 becomes
        /// 4 with "MAX BET", index -2 becomes 0 with "MIN BET", and index 2 enables all three with
        /// "TOTAL BET". The top check comes first, so a one-entry list shows "MAX BET" with minus
        /// enabled.
        /// </summary>
        public virtual void ChangeTotalBet(int index)
        {
            bet_Index = index;

            if (ThemeSession.Instance.TotalBetsList.Length - 1 <= bet_Index)
            {
                bet_Index = ThemeSession.Instance.TotalBetsList.Length - 1;
                mButton_totalBet_Plus.interactable = false;
                mButton_totalBet_Minus.interactable = true;
                mButton_Max.interactable = false;
                RefreshTotalBetText("MAX BET");
            }
            else if (bet_Index <= 0)
            {
                bet_Index = 0;
                mButton_totalBet_Plus.interactable = true;
                mButton_totalBet_Minus.interactable = false;
                mButton_Max.interactable = true;
                RefreshTotalBetText("MIN BET");

            }
            else
            {
                mButton_totalBet_Plus.interactable = true;
                mButton_totalBet_Minus.interactable = true;
                mButton_Max.interactable = true;
                RefreshTotalBetText("TOTAL BET");
            }
            Debug.Log("--------------------------bet index: " + bet_Index + ", " + ThemeSession.Instance.TotalBetsList.Length);
            // TotalBets is written only after clamping, so this read stays in range as long as the
            // list is not empty.
            ThemeSession.Instance.TotalBets = ThemeSession.Instance.TotalBetsList[bet_Index];
            label_total_Bet.text = FormatTotalBetText(ThemeSession.Instance.TotalBets);

            CheckUserCoins();
            TotalBet.SaveTotalBets();
            UILogicController.Instance.OnTotalBetChanged(index);
        }

        /// <summary>
        /// Bets of ten million or more go to TextFormat.Format. Smaller ones use the "0,0" pattern,
        /// which adds group separators (25000 gives "25,000") and shows at least two digits (5
        /// gives "05").
        /// </summary>
        protected virtual string FormatTotalBetText(long totalBet)
        {
            //大于一千万
            if (totalBet >= 10000000)
            {
                return TextFormat.Format(totalBet, false, 0, 0);
            }
            else
            {
                return string.Format("{0:0,0}", totalBet);
            }
        }

        protected virtual void RefreshTotalBetText(string text)
        {

        }

        /// <summary>
        /// SPIN_ENABLE shows Spin and hides FastStop, and STOP_ENABLE does the reverse. Each
        /// disable state keeps the same visible button as its enable counterpart but makes it
        /// unclickable. Only SPIN_ENABLE re-enables the bet, auto and paytable buttons. In this
        /// switch Auto_True is only ever set clickable, and paytable is only disabled by
        /// SPIN_DISABLE.
        /// </summary>
        public virtual void RefreshSpinBtn(SpinBtnState Status)
        {

            switch (Status)
            {
                case SpinBtnState.SPIN_ENABLE:
                    mButton_Spin.interactable = true;
                    mButton_Spin.gameObject.SetActive(true);
                    mButton_FastStop.gameObject.SetActive(false);
                    // Plus and Max both follow GetPlusBetEnable, so at the top bet both stay off
                    // while minus stays on.
                    mButton_totalBet_Plus.interactable = GetPlusBetEnable();
                    mButton_Max.interactable = GetPlusBetEnable();
                    mButton_totalBet_Minus.interactable = GetMinusBetEnable();

                    mButton_Auto_False.interactable = true;
                    mButton_Auto_True.interactable = true;
                    mButton_paytable.interactable = true;

                    break;
                case SpinBtnState.SPIN_DISABLE:
                    mButton_Spin.interactable = false;
                    mButton_Spin.gameObject.SetActive(true);
                    mButton_FastStop.interactable = false;
                    mButton_FastStop.gameObject.SetActive(false);

                    mButton_totalBet_Plus.interactable = false;
                    mButton_totalBet_Minus.interactable = false;
                    mButton_Auto_False.interactable = false;
                    mButton_paytable.interactable = false;
                    mButton_Max.interactable = false;
                    break;
                case SpinBtnState.STOP_ENABLE:
                    mButton_Spin.interactable = false;
                    mButton_Spin.gameObject.SetActive(false);
                    mButton_FastStop.interactable = true;
                    mButton_FastStop.gameObject.SetActive(true);
                    mButton_totalBet_Plus.interactable = false;
                    mButton_totalBet_Minus.interactable = false;
                    mButton_Auto_False.interactable = false;
                    mButton_Max.interactable = false;
                    break;
                case SpinBtnState.STOP_DISABLE:
                    mButton_Spin.interactable = false;
                    mButton_Spin.gameObject.SetActive(false);
                    mButton_FastStop.interactable = false;
                    mButton_FastStop.gameObject.SetActive(true);
                    mButton_totalBet_Plus.interactable = false;
                    mButton_totalBet_Minus.interactable = false;
                    mButton_Auto_False.interactable = false;
                    mButton_Max.interactable = false;
                    break;
            }
            Debug.LogFormat("refresh spin button state:{0}", Status);

            // This runs after the switch, so it overrides any state. While free spins, retriggers
            // or respins remain, bet changes and both auto buttons stay locked, even in
            // SPIN_ENABLE.
            if (ThemeSession.Instance.FreeSpinLeft() > 0 || ThemeSession.Instance.RetriggerCount() > 0 || ThemeSession.Instance.ReSpinLeft > 0)
            {
                mButton_totalBet_Plus.interactable = false;
                mButton_totalBet_Minus.interactable = false;
                mButton_Max.interactable = false;
                mButton_Auto_False.interactable = false;
                mButton_Auto_True.interactable = false;
            }
        }

        private bool GetPlusBetEnable()
        {
            return bet_Index < ThemeSession.Instance.TotalBetsList.Length - 1;
        }

        /// <summary>
        /// The two auto buttons act as one toggle: Auto_False is visible while auto is off and
        /// Auto_True while it is on.
        /// </summary>
        public void SetAutoSpin(bool auto)
        {
            mButton_Auto_False.gameObject.SetActive(!auto);
            mButton_Auto_True.gameObject.SetActive(auto);
            UILogicController.Instance.SetAutoSpin(auto);
        }

        public void RefreshMaxButton(bool active)
        {
        }

        private bool GetMinusBetEnable()
        {
            return bet_Index > 0;
        }

        /// <summary>
        /// Locks the bar as the reels start to turn.
        /// </summary>
        public virtual void OnRotationStart()
        {
            RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
        }

        /// <summary>
        /// Once a result arrives, Spin is swapped for the fast-stop button.
        /// </summary>
        public virtual void OnSpinResult(SpinResult result)
        {
            RefreshSpinBtn(SpinBtnState.STOP_ENABLE);
        }

        /// <summary>
        /// Coins change after a spin, so the bet label colour is checked again when rotation stops.
        /// </summary>
        public void OnRotationStoped(SpinResult spinResult)
        {
            CheckUserCoins();
        }

        /// <summary>
        /// Turns the total-bet label red when UILogicController reports too few coins, and white
        /// otherwise.
        /// </summary>
        public void CheckUserCoins()
        {
            if (UILogicController.Instance.CheckUserCoinsEnough())
            {
                label_total_Bet.color = new Color(255, 255, 255, 255);
            }
            else
            {
                label_total_Bet.color = new Color(255, 0, 0, 255);
            }
        }

        /// <summary>
        /// Number of the spin in progress out of the total. With 10 free spins and 10 left this
        /// gives "1  of  10", and with 3 left "8  of  10". With none left the formula would give
        /// 11, so it is held at the total.
        /// </summary>
        protected virtual string GetFreeSpinDesc()
        {
            int num = ThemeSession.Instance.FreeSpinCount() - ThemeSession.Instance.FreeSpinLeft() + 1;
            if (ThemeSession.Instance.FreeSpinLeft() < 1)
            {
                num = ThemeSession.Instance.FreeSpinCount();
            }

            string desc = string.Format("{0}  of  {1}", num, ThemeSession.Instance.FreeSpinCount());
            return desc;
        }

        public virtual void RefreshFreeTimeText()
        {

        }

        /// <summary>
        /// The index is rebuilt from the current TotalBets. If that value is not in the list,
        /// IndexOf returns -1 and ChangeTotalBet clamps it to 0. Auto spin is switched off, and
        /// RefreshSpinBtn keeps the bet and auto buttons locked while free spins remain.
        /// </summary>
        public virtual void EnterFreeGame()
        {
            bet_Index = Array.IndexOf(ThemeSession.Instance.TotalBetsList, ThemeSession.Instance.TotalBets);
            ChangeTotalBet(bet_Index);
            SetAutoSpin(false);
            RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            RefreshFreeTimeText();
        }

        /// <summary>
        /// Same rebuild as EnterFreeGame, without the free-spin text refresh.
        /// </summary>
        public virtual void EnterNormalGame()
        {
            bet_Index = Array.IndexOf(ThemeSession.Instance.TotalBetsList, ThemeSession.Instance.TotalBets);
            ChangeTotalBet(bet_Index);
            CheckUserCoins();
            SetAutoSpin(false);
            RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
        }

        void OnDestroy()
        {
            Instance = null;
        }
    }
}
