/*
 * Runs the theme's jackpot bar. Mini, minor and major are fixed multiples of the total bet and are
 * redrawn whenever the bet changes. Grand starts from the session's jackpot info, grows over time,
 * and returns to grand_base after a GRAND jackpot is reset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart
{
    public class MoreHeartJackPotUIController : JackPotUIController
    {
        long increase_time;

        /// <summary>
        /// These field initializers read ThemeSession.Instance when the component is created. With
        /// TotalBets 1000 the bar shows mini 2000, minor 10000 and major 100000.
        /// </summary>
        long mini_base = 2 * ThemeSession.Instance.TotalBets;
        long minor_base = 10 * ThemeSession.Instance.TotalBets;
        long major_base = 100 * ThemeSession.Instance.TotalBets;

        /// <summary>
        /// This is the value grand returns to when a GRAND jackpot is reset.
        /// </summary>
        long grand_base = 1000000000;//10亿

        long increase_mini = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini_increased");
        long increase_minor = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor_increased");
        long increase_major = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "major_increased");
        long increase_grand = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "grand");

        private void Start()
        {
            // increase_time stays 0 until Start runs, so grand does not grow before then. This
            // works out to 1650 coins per second; with step 0.1, each tick adds 165.
            increase_time = (long)(1650f * step);
        }

        protected override void InitJackpotBarValue()
        {
            RefreshJackpotBarOnBetChange();
        }

        public override void RefreshJackpotBarOnBetChange()
        {
            mini_base = 2 * ThemeSession.Instance.TotalBets;
            minor_base = 10 * ThemeSession.Instance.TotalBets;
            major_base = 100 * ThemeSession.Instance.TotalBets;

            ChangeJackpotBar();
        }

        private void ChangeJackpotBar()
        {
            // Each label is updated only if its text object is assigned.
            if (mini_text != null)
            {
                addMiniCoins.SetLabelCoins(mini_base);
            }

            if (minor_text != null)
            {
                addMinorCoins.SetLabelCoins(minor_base);
            }

            if (major_text != null)
            {
                addMajorCoins.SetLabelCoins(major_base);
            }
        }

        public override void RefreshJackpotBarByTime()
        {
            base.RefreshJackpotBarByTime();

            timer += Time.deltaTime;
            if (timer >= step)
            {
                timer = 0;
                increase_grand += increase_time;
                addGrandCoins.SetLabelCoins(increase_grand);
            }
        }

        public override void ResetJackpot(JackpotType jackpotResult)
        {
            base.ResetJackpot(jackpotResult);

            if(jackpotResult == JackpotType.GRAND)
            {
                increase_grand = grand_base;
                addGrandCoins.SetLabelCoins(grand_base);
            }

        }


    }
}
