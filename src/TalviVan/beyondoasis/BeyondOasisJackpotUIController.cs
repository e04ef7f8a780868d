/*
 * Keeps this theme's jackpot bar in step with the bet and with time. Mini and minor labels are set
 * on each bet change from a base plus a server increase. Major and grand values grow on a timer
 * and drop back to their bases after a win. Which tier variant applies (such as minor_2 or
 * grand_1), and whether it is dimmed, comes from a per-bet table read once into a static
 * dictionary, with a default list when the bet is missing. Timed refreshes rely on Start having
 * set the per-tick increments and folded the bases into the major and grand totals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TalviVan.beyondoasis
{


    public class BeyondOasisJackpotUIController : JackPotUIController
    {
        /// <summary>
        /// Each mini and minor base pairs by suffix with a *_increased server value.
        /// ChangeJackpotBar shows their sum; for example, mini_1 with 5000 increased shows 205000.
        /// </summary>
        private long mini_base_1 = 200000;
        private long mini_base_2 = 2000000;
        private long mini_base_3 = 20000000;
        private long mini_base_4 = 50000000;
        private long minor_base_1 = 1000000;
        private long minor_base_2 = 10000000;
        private long minor_base_3 = 100000000;
        private long minor_base_4 = 250000000;
        /// <summary>
        /// Major and grand bases are added into their running totals in Start and restored by
        /// ResetJackpot.
        /// </summary>
        private long major_base_1 = 100000000;
        private long major_base_2 = 500000000;
        private long grand_base_1 = 5000000000;
        private long grand_base_2 = 75000000000;
        /// <summary>
        /// Amounts added to the major and grand totals each time the timer passes step. They are
        /// set in Start from step.
        /// </summary>
        private long increase_time_major_1;
        private long increase_time_major_2;
        private long increase_time_grand_1;
        private long increase_time_grand_2;
        /// <summary>
        /// Static, so every instance shares this per-bet lock table and it is filled only once.
        /// Each bet value maps to the states of that bet's tier variants.
        /// </summary>
        private static Dictionary<long, List<JackpotState>> jackpot_limit = new Dictionary<long, List<JackpotState>>();
        /// <summary>
        /// Fallback tier list, used when the current bet has no entry; true marks a dimmed tier.
        /// </summary>
        List<JackpotState> defult_Jackpot;
        /// <summary>
        /// Read at construction from the session's jackpot info. The mini and minor fields hold
        /// only the increase, while the major and grand fields become full totals after Start.
        /// </summary>
        long mini_increase_1 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini_1_increased");
        long mini_increase_2 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini_2_increased");
        long mini_increase_3 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini_3_increased");
        long mini_increase_4 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini_4_increased");
        long minor_increase_1 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor_1_increased");
        long minor_increase_2 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor_2_increased");
        long minor_increase_3 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor_3_increased");
        long minor_increase_4 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor_4_increased");
        long major_increase_1 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "major_1_increased");
        long major_increase_2 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "major_2_increased");
        long grand_increase_1 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "grand_1_increased");
        long grand_increase_2 = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "grand_2_increased");
        // Use this for initialization
        void Start()
        {
            InitDefultList();
            InitJackpotLimit();
            // The cast truncates the fraction: with a step of 0.5, the major_1 tick increase is
            // (long)(1175.5) = 1175.
            increase_time_major_1 = (long)(2351 * step);
            increase_time_major_2 = (long)(4953 * step);
            increase_time_grand_1 = (long)(2414 * step);
            increase_time_grand_2 = (long)(6152 * step);
            // From here on, major_increase_* and grand_increase_* hold the whole value shown, not
            // just the increase.
            major_increase_1 += major_base_1;
            major_increase_2 += major_base_2;
            grand_increase_1 += grand_base_1;
            grand_increase_2 += grand_base_2;
        }

        /// <summary>
        /// 初始化JackpotBar的值
        /// </summary>
        override protected void InitJackpotBarValue()
        {
            // Bar values come straight from the current bet's tier list.
            ChangeJackpotBar();
        }

        /// <summary>
        /// 初始化默认解锁状态
        /// </summary>
        private void InitDefultList()
        {
            // Rebuilt on every ChangeJackpotBar call, so its states are always these fixed
            // defaults.
            defult_Jackpot = new List<JackpotState>();
            defult_Jackpot.Add(new JackpotState("major_1", true));
            defult_Jackpot.Add(new JackpotState("minor_1", false));
            defult_Jackpot.Add(new JackpotState("grand_1", true));
            defult_Jackpot.Add(new JackpotState("mini_1", false));
        }

        /// <summary>
        /// 设置不同的bet下 jackpot解锁情况
        /// </summary>
        private void InitJackpotLimit()
        {
            // Skips when there is no special data, or when an earlier instance already filled the
            // static table.
            if (ThemeSession.Instance.ThemeSpecialData == null || jackpot_limit.Count != 0)
            {
                return;
            }
            else
            {
                JsonData jackpot_limits = JsonUtil.GetJsonData(ThemeSession.Instance.ThemeSpecialData, "jackpot_limit");
                // Each bet in TotalBetsList is looked up under "jackpot_limit" by its decimal
                // string; for example, bet 50000 uses key "50000". A bet listed twice makes
                // Dictionary.Add throw.
                for (int j = 0; j < ThemeSession.Instance.TotalBetsList.Length; j++)
                {
                    JsonData line = JsonUtil.GetJsonData(jackpot_limits, ThemeSession.Instance.TotalBetsList[j].ToString());
                    // Each key names a tier variant; a value of "lock" yields state true, any
                    // other value false.
                    ICollection keys = ((IDictionary)line).Keys;
                    List<JackpotState> list = new List<JackpotState>();
                    foreach (object key in keys)
                    {
                        bool state = false;
                        if (line[key.ToString()].ToString().Equals("lock"))
                        {
                            state = true;
                        }
                        JackpotState js = new JackpotState(key.ToString(), state);
                        list.Add(js);
                    }
                    jackpot_limit.Add(ThemeSession.Instance.TotalBetsList[j], list);
                }
            }

        }

        public override void RefreshJackpotBarOnBetChange()
        {
            ChangeJackpotBar();
        }

        /// <summary>
        /// 切换jackpot的显示
        /// </summary>
        private void ChangeJackpotBar()
        {
            InitDefultList();

            List<JackpotState> list = new List<JackpotState>();
            // The current bet uses its own list if it has one; otherwise the defaults apply.
            if (jackpot_limit.ContainsKey(ThemeSession.Instance.TotalBets))
            {
                list.AddRange(jackpot_limit[ThemeSession.Instance.TotalBets]);
            }
            else
            {
                list.AddRange(defult_Jackpot);
            }
            // Only mini_* and minor_* entries are used here, and their states are ignored. If a
            // list holds several variants of one tier, the last one sets the label.
            foreach (JackpotState item in list)
            {
                Debug.Log("state:" + item.jackpot);
                if (item.jackpot == "mini_1")
                {
                    addMiniCoins.SetLabelCoins(mini_base_1 + mini_increase_1);

                }
                else if (item.jackpot == "mini_2")
                {
                    addMiniCoins.SetLabelCoins(mini_base_2 + mini_increase_2);

                }
                else if (item.jackpot == "mini_3")
                {
                    addMiniCoins.SetLabelCoins(mini_base_3 + mini_increase_3);

                }
                else if (item.jackpot == "mini_4")
                {
                    addMiniCoins.SetLabelCoins(mini_base_4 + mini_increase_4);

                }
                if (item.jackpot == "minor_1")
                {
                    addMinorCoins.SetLabelCoins(minor_base_1 + minor_increase_1);
                }
                else if (item.jackpot == "minor_2")
                {
                    addMinorCoins.SetLabelCoins(minor_base_2 + minor_increase_2);
                }
                else if (item.jackpot == "minor_3")
                {
                    addMinorCoins.SetLabelCoins(minor_base_3 + minor_increase_3);

                }
                else if (item.jackpot == "minor_4")
                {
                    addMinorCoins.SetLabelCoins(minor_base_4 + minor_increase_4);

                }
            }



        }

        public override void RefreshJackpotBarByTime()
        {
            base.RefreshJackpotBarByTime();

            // Accumulates frame time. Once the timer reaches step it resets to zero and each
            // running total grows by one tick increment, so at most one increment is added per
            // frame.
            timer += Time.deltaTime;
            if (timer >= step)
            {
                timer = 0;
                major_increase_1 += increase_time_major_1;
                major_increase_2 += increase_time_major_2;
                grand_increase_1 += increase_time_grand_1;
                grand_increase_2 += increase_time_grand_2;

            }
            // Rebuilt on every call, so a bet change shows on the next frame. The fallback needs
            // defult_Jackpot, which Start or ChangeJackpotBar creates.
            List<JackpotState> list = new List<JackpotState>();
            if (jackpot_limit.ContainsKey(ThemeSession.Instance.TotalBets))
            {
                list.AddRange(jackpot_limit[ThemeSession.Instance.TotalBets]);
            }
            else
            {
                list.AddRange(defult_Jackpot);
            }
            foreach (JackpotState item in list)
            {
                // Major and grand labels are only touched when their label components exist. A
                // locked variant dims its whole label group to 0.2 grey; an unlocked one restores
                // full white.
                if (addMajorCoins != null)
                {
                    if (item.jackpot == "major_1")
                    {

                        // The running total is shown as it is, since Start already added the base.
                        addMajorCoins.SetLabelCoins(major_increase_1);
                        if (item.state)
                        {
                            SetGraphcColor(major_text.transform, 0.2f);
                        }
                        else
                        {
                            SetGraphcColor(major_text.transform, 1);
                        }

                    }
                    else if (item.jackpot == "major_2")
                    {
                        addMajorCoins.SetLabelCoins(major_increase_2);
                        if (item.state)
                        {
                            SetGraphcColor(major_text.transform, 0.2f);
                        }
                        else
                        {
                            SetGraphcColor(major_text.transform, 1);
                        }
                    }
                }
                if (addGrandCoins != null)
                {
                    if (item.jackpot == "grand_1")
                    {
                        addGrandCoins.SetLabelCoins(grand_increase_1);
                        if (item.state)
                        {
                            SetGraphcColor(grand_text.transform, 0.2f);
                        }
                        else
                        {
                            SetGraphcColor(grand_text.transform, 1);
                        }
                    }
                    else if (item.jackpot == "grand_2")
                    {
                        addGrandCoins.SetLabelCoins(grand_increase_2);
                        if (item.state)
                        {
                            SetGraphcColor(grand_text.transform, 0.2f);
                        }
                        else
                        {
                            SetGraphcColor(grand_text.transform, 1);
                        }
                    }
                }
            }


        }

        public override void ResetJackpot(JackpotType jackpotResult)
        {
            // Only major and grand are reset here, back to their bare bases, dropping both the
            // server increase and the timed growth. Mini and minor keep their values.
            base.ResetJackpot(jackpotResult);
            if (jackpotResult == JackpotType.GRAND)
            {
                grand_increase_1 = grand_base_1;
                grand_increase_2 = grand_base_2;
            }
            if (jackpotResult == JackpotType.MAJOR)
            {
                major_increase_1 = major_base_1;
                major_increase_2 = major_base_2;
            }
        }
        private void SetGraphcColor(Transform tran, float color)
        {
            // Recolours every active Graphic under the label's parent, not only the label itself.
            // Alpha is forced to 1, and any earlier tint is overwritten.
            UnityEngine.UI.Graphic[] graphics = tran.parent.GetComponentsInChildren<UnityEngine.UI.Graphic>();
            foreach (UnityEngine.UI.Graphic item in graphics)
            {
                item.color = new Color(color, color, color, 1);
            }
        }
    }


    /// <summary>
    /// Pairs one tier variant name with a flag; true means the variant was marked "lock" and is
    /// drawn dimmed.
    /// </summary>
    public class JackpotState
    {
        public string jackpot;
        public bool state;

        public JackpotState(string jackpot, bool state)
        {
            this.jackpot = jackpot;
            this.state = state;
        }
    }
}
