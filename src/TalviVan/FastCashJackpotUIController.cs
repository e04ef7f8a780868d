/*
 * Drives a jackpot bar with Super and Big values on top of the inherited tiers. `Awake` fetches
 * the jackpot info from the session. `Start` first computes per-tick increments, then loads
 * current values. The per-frame refresh adds the Grand, Super and Big increments each time the
 * inherited `step` interval passes. A bet change reloads values and recomputes the Mini, Minor and
 * Major increments, which scale with total bet. A reset updates the info from the jackpot result
 * and pushes the reloaded values to the labels.
 */
using Common;
using EvleRio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace TalviVan
{
    /// <summary>
    /// Fast cash Jackpot UI控制器
    /// </summary>
    public class FastCashJackpotUIController : JackPotUIController
    {
        /// <summary>
        /// Big和Super Text
        /// </summary>
        public Text super_text, big_text;
        /// <summary>
        /// 加钱用的组件
        /// </summary>
        public AddWinCoins addSuperCoins, addBigCoins;
        /// <summary>
        /// Grand,Super,Big,Mini,Minor,Major
        /// </summary>
        private long grand, super, big, mini, minor, major;
        /// <summary>
        /// Jackpot信息
        /// </summary>
        public FastCashJackpotInfo fastCashJackpotInfo;
        /// <summary>
        /// Grand,Big,Super 需要添加的钱
        /// </summary>
        private long grand_step, big_step, super_step, mini_step, minor_step, major_step;
        protected override void Awake()
        {
            base.Awake();
            // The cast assumes the session's jackpot info is a `FastCashJackpotInfo`. Every later
            // method reads from this field.
            fastCashJackpotInfo = (FastCashJackpotInfo)ThemeSession.Instance.GetJackpotInfo();
        }

        // Start is called before the first frame update
        void Start()
        {
            // Steps come before values, and both rely on the info fetched in `Awake`.
            InitStep();
            InitValue();
        }
        #region Init
        /// <summary>
        /// 初始化onUpdate的时候Grand,Big,Super添加钱的数量
        /// </summary>
        protected virtual void InitStep()
        {
            // Converts a rate into an amount per `step` interval. With step 0.5 and a rate of 10,
            // each tick adds 5. The cast to long drops any fraction.
            grand_step = (long)(step * fastCashJackpotInfo.GetGrandStep());
            big_step = (long)(step * fastCashJackpotInfo.GetBigStep());
            super_step = (long)(step * fastCashJackpotInfo.GetSuperStep());
            RefreshStep();
        }
        /// <summary>
        /// 初始化Grand,Big,Super Mini,Minor，Major的值
        /// </summary>


        protected virtual void InitValue()
        {
            grand = fastCashJackpotInfo.GetGrandValue();
            super = fastCashJackpotInfo.GetSuperValue();
            big = fastCashJackpotInfo.GetBigValue();
            mini = fastCashJackpotInfo.GetMiniValue();
            minor = fastCashJackpotInfo.GetMinorValue();
            major = fastCashJackpotInfo.GetMajorValue();
        }
        /// <summary>
        /// 初始化Mini,Minor,Major在bet改变的时候增加钱的数量
        /// </summary>
        private void RefreshStep()
        {
            // Increments are proportional to the current total bet. With bets of 1000 and
            // multiplier 0.01, each increment is 10. `RefreshJackpotBarOnBetChange` calls this
            // again so increments follow the bet.
            mini_step = (long)(ThemeSession.Instance.TotalBets * fastCashJackpotInfo.GetMiniMultiplier());
            minor_step = (long)(ThemeSession.Instance.TotalBets * fastCashJackpotInfo.GetMinorMultiplier());
            major_step = (long)(ThemeSession.Instance.TotalBets * fastCashJackpotInfo.GetMajorMultiplier());
        }

        /// <summary>
        /// 设置文字
        /// </summary>

        protected override void InitJackpotText()
        {
            base.InitJackpotText();
            // Super and Big labels are looked up only when the theme config names a jackpot bar.
            // Otherwise both stay unset.
            if (ThemeConfigPool.GetCurrentConfig().UI.jackpot_bar != "")
            {
                if (TranformHelper.FindTransformWithName(transform, "super"))
                {
                    super_text = TranformHelper.FindTransformWithName(transform, "super").GetComponent<Text>();
                    // The `AddWinCoins` component is what the refresh methods write values
                    // through.
                    addSuperCoins = super_text.gameObject.AddComponent<AddWinCoins>();
                }
                if (TranformHelper.FindTransformWithName(transform, "big"))
                {
                    big_text = TranformHelper.FindTransformWithName(transform, "big").GetComponent<Text>();
                    addBigCoins = big_text.gameObject.AddComponent<AddWinCoins>();
                }
            }

        }
        #endregion
        #region Set
        /// <summary>
        /// 设置Jackpot的值
        /// </summary>
        protected override void InitJackpotBarValue()
        {
            base.InitJackpotBarValue();

            // These locals shadow the fields. Only the labels are set here, and the running totals
            // are not changed.
            if (super_text != null)
            {
                long super = fastCashJackpotInfo.GetSuperValue();
                addSuperCoins.SetLabelCoins(super);
            }
            if (big_text != null)
            {
                var big = fastCashJackpotInfo.GetBigValue();
                addBigCoins.SetLabelCoins(big);
            }
        }
        #endregion

        #region RefreshJackpot
        /// <summary>
        /// 按照时间刷新Jackpot
        /// </summary>

        public override void RefreshJackpotBarByTime()
        {
            base.RefreshJackpotBarByTime();
            timer += Time.deltaTime;
            // The timer resets to 0 instead of subtracting step, so any overshoot from a long
            // frame is dropped.
            if (timer >= step)
            {
                timer = 0;
                grand += grand_step;
                super += super_step;
                big += big_step;
                addGrandCoins.SetLabelCoins(grand);
                addSuperCoins.SetLabelCoins(super);
                addBigCoins.SetLabelCoins(big);
            }
        }
        /// <summary>
        /// bet变化刷新Jackpot
        /// </summary>
        public override void RefreshJackpotBarOnBetChange()
        {
            // Values are reloaded from the info before steps are recomputed. The base refresh then
            // runs on the fresh numbers.
            InitValue();
            RefreshStep();
            base.RefreshJackpotBarOnBetChange();
        }
        /// <summary>
        /// 通过spin刷新Jackpot
        /// </summary>
        private void RefreshJackpotBar()
        {
            // Adds the bet-based increments once per call, unlike the timer-driven Grand, Super
            // and Big.
            mini += mini_step;
            minor += minor_step;
            major += major_step;
            addMiniCoins.SetLabelCoins(mini);
            addMinorCoins.SetLabelCoins(minor);
            addMajorCoins.SetLabelCoins(major);
        }
        #endregion
        /// <summary>
        /// 重置Jackpot
        /// </summary>
        public override void ResetJackpot(JackpotType jackpotResult)
        {
            // The info is updated from the result first, so the reload and label refresh show the
            // post-jackpot values.
            fastCashJackpotInfo.updata(jackpotResult);
            InitValue();
            InitJackpotBarValue();
        }
        /// <summary>
        /// 获得Jackpot的限制
        /// </summary>
        public virtual long GetLimit()
        {
            return fastCashJackpotInfo.GetBetLimit();
        }
    }
}
