/*
 * Shows each jackpot tier as a base tied to the bet plus an accumulated increase. The increases
 * are read from Jackpotinfo at construction. Mini, minor and major each grow by TotalBets/100 per
 * spin result. Grand grows by increase_time every step seconds. A tier's increase drops to 0 when
 * that tier is reset. A bet change recomputes the bases only and keeps the increases.
 */
using EvleRio;
using UnityEngine;

namespace TalviVan.fudaole
{
    public class FuDaoLeJackpotUIController : JackPotUIController
    {

        /// <summary>
        /// Field initializers run at construction, so ThemeSession.Instance and its Jackpotinfo
        /// must already exist.
        /// </summary>
        private long increase_mini = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini_increased");
        private long increase_minor = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor_increased");
        private long increase_major = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "major_increased");
        private long increase_grand = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "grand_increased");

        private long increase_time;
        /// <summary>
        /// With TotalBets 1000 the bases are mini 2000, minor 10000, major 100000 and grand
        /// 75000000 + (1000 − 5000) = 74996000.
        /// </summary>
        private long mini_base = 2 * ThemeSession.Instance.TotalBets;
        private long minor_base = 10 * ThemeSession.Instance.TotalBets;
        private long major_base = 100 * ThemeSession.Instance.TotalBets;
        private long grand_base = 75000000 + (ThemeSession.Instance.TotalBets - 5000);
        void Start()
        {
            // The value is truncated to a long. With a step of 0.5, grand grows by 2900 per tick.
            increase_time = (long)(5800 * step);
        }
        protected override void InitJackpotBarValue()
        {
            Debug.Log("数据为  mini:" + mini_base + increase_mini + "    minor:" + minor_base + increase_minor + "    major:" + major_base + increase_major + "       grand:" + grand_base + increase_grand);
            // Each label shows base plus increase, and is set only when its text is assigned.
            if (mini_text != null)
            {
                addMiniCoins.SetLabelCoins(mini_base + increase_mini);
            }
            if (minor_text != null)
            {
                addMinorCoins.SetLabelCoins(minor_base + increase_minor);
            }
            if (major_text != null)
            {
                addMajorCoins.SetLabelCoins(major_base + increase_major);
            }
            if (grand_text != null)
            {
                addGrandCoins.SetLabelCoins(grand_base + increase_grand);
            }
        }
        private void RefreshIncrease(long mini, long minor, long major)
        {
            increase_mini += mini;
            increase_minor += minor;
            increase_major += major;
        }

        public override void RefreshJackpotBarOnSpinResult(SpinResult spinResult)
        {
            base.RefreshJackpotBarOnSpinResult(spinResult);
            // Integer division, so with TotalBets 1000 each tier gains 10 per spin, and bets under
            // 100 add nothing. Grand doesn't grow here.
            RefreshIncrease(ThemeSession.Instance.TotalBets / 100, ThemeSession.Instance.TotalBets / 100, ThemeSession.Instance.TotalBets / 100);
            InitJackpotBarValue();
        }
        public override void RefreshJackpotBarOnBetChange()
        {
            mini_base = 2 * ThemeSession.Instance.TotalBets;
            minor_base = 10 * ThemeSession.Instance.TotalBets;
            major_base = 100 * ThemeSession.Instance.TotalBets;
            grand_base = 75000000 + (ThemeSession.Instance.TotalBets - 5000);
            InitJackpotBarValue();
        }
        public override void RefreshJackpotBarByTime()
        {
            base.RefreshJackpotBarByTime();
            // The timer resets to 0 instead of subtracting step, so leftover time is dropped. Only
            // the grand label changes here.
            timer += Time.deltaTime;
            if (timer >= step)
            {
                timer = 0;
                increase_grand += increase_time;
                addGrandCoins.SetLabelCoins(grand_base + increase_grand);
            }
        }

        /// <summary>
        /// Only the won tier's increase is cleared. Any other type leaves the increases as they
        /// were, and all labels are redrawn.
        /// </summary>
        public override void ResetJackpot(JackpotType jackpotResult)
        {
            base.ResetJackpot(jackpotResult);
            if (jackpotResult == JackpotType.MINI)
            {
                Debug.Log("当前中的jackpot是：" + JackpotType.MINI);
                increase_mini = 0;
            }
            else if (jackpotResult == JackpotType.MINOR)
            {
                increase_minor = 0;
            }
            else if (jackpotResult == JackpotType.MAJOR)
            {
                increase_major = 0;
            }
            else if (jackpotResult == JackpotType.GRAND)
            {
                increase_grand = 0;
            }
            InitJackpotBarValue();
        }

    }
}
