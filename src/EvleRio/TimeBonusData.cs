/*
 * Tracks one countdown for the timed coin bonus through a shared instance. UpdateData or
 * RefreshTiming stores the total seconds and stamps the local start time, GetTimeLeft measures the
 * elapsed seconds against that stamp, and GetStatus reports Collect once nothing is left. The
 * reward amount is set only by UpdateData.
 */
using LitJson;
using PritaTra;
using UnityEngine;
namespace EvleRio
{
    public class TimeBonusData : ITimeBonusData
    {
        /// <summary>实例对象。</summary>
        private static TimeBonusData _instance = new TimeBonusData();

        /// <summary>一共需要的秒数。</summary>
        private long timing;

        /// <summary>本地开始计时的时间点。</summary>
        private double start_time;
        /// <summary>
        /// 一共获得的金币数
        /// </summary>
        public long coins_win { get; private set; }
        /// <summary>构造方法。</summary>
        public TimeBonusData()
        {
            // Do Nothing.
        }

        /// <summary>
        /// 获取TimeBonus。
        /// </summary>
        /// <returns>返回唯一实例。</returns>
        public static TimeBonusData GetTimeBonus()
        {
            return TimeBonusData._instance;
        }

        /// <summary>
        /// 倒计时.
        /// 就是获取还剩下的时间数值。
        /// </summary>
        /// <returns>倒计时</returns>
        public int GetTimeLeft()
        {
            double current_seconds = TimeUtils.GetCurrentSeconds();
            double delt_seconds = current_seconds - this.start_time;
            // Example: timing 600 with 100.4 seconds elapsed gives 499.6, truncated to 499; a
            // negative result is turned into 0.
            int left = (int)(this.timing - delt_seconds);
            return left > 0 ? left : 0;
        }

        /// <summary>刷新倒计时</summary>
        /// <param name="timing">一共需要的秒数</param>
        public void RefreshTiming(long timing)
        {
            this.timing = timing;
            // Stamping the start here means the full timing counts from this call, not from when
            // the server sent the value.
            this.start_time = TimeUtils.GetCurrentSeconds();
        }

        /// <summary>获取状态。</summary>
        /// <returns>返回状态。</returns>
        public TimeBonusStatus GetStatus()
        {
            // A time left of exactly 0 already counts as collectable.
            if (GetTimeLeft() > 0)
            {
                return TimeBonusStatus.Timing;
            }

            return TimeBonusStatus.Collect;
        }

        /// <summary>The timing bonus has a single step.</summary>
        public int GetIndex()
        {
            return 0;
        }

        /// <summary>No ad views are counted for the timing bonus.</summary>
        public int GetADLeft()
        {
            return 0;
        }

        /// <summary>
        /// 获取获得的金币数。
        /// </summary>
        /// <returns>返回获得的金币数。</returns>
        public long GetCoins()
        {
            return this.coins_win;
        }

        public void UpdateData(JsonData data)
        {
            coins_win = JsonUtil.GetLong(data,"reward");
            timing = JsonUtil.GetLong(data, "timing");
            // Resets the start stamp as well, so every update restarts the countdown from the new
            // timing.
            start_time = TimeUtils.GetCurrentSeconds();
        }
    }
}
