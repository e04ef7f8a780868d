/*
 * Singleton that projects three VIP jackpot values from a base amount, a growth rate and a start
 * time kept in PlayerPrefs. RefreshJackpotData stores the bases and rates, and SetStartTime
 * records the start moment. The GetCurrent methods add rate times elapsed time to each base.
 * SetStartTime must have run, in this session or an earlier one, before any GetCurrent call,
 * because the start time is parsed from the stored string.
 */
using PritaTra;
using UnityEngine;
namespace EvleRio
{
    public class VipRoomJackpotData
    {
        public VipRoomJackpotData() { }

        public static VipRoomJackpotData GetVipRoomJackpot() 
        {
            return _instance;
        }

        public long mini_current { get; private set; }
        
        public long major_current { get; private set;}

        public long grand_current { get; private set; }

        public long mini_increase { get; private set; }
        
        public long major_increase { get; private set;}

        public long grand_increase { get; private set; }

        private static VipRoomJackpotData _instance = new VipRoomJackpotData();

        // current 为每次重启之后的录入的值，increase为每秒增长的值
        public void RefreshJackpotData(long mini_current,long mini_increase,long major_current,long major_increase,long grand_current,long grand_increase)
        {
            this.mini_current = mini_current;
            this.mini_increase = mini_increase;
            this.major_current = major_current;
            this.major_increase = major_increase;
            this.grand_current = grand_current;
            this.grand_increase = grand_increase;
        }

        //重新开始的时间与现在的时间差；
        private long GetPassTime()
        {
            // Elapsed Unix time since the stored start, recomputed on every call, so the values
            // grow between reads.
            return TimeUtils.GetCurrentTimeUnix() - GetStartTime();
        }

        public void SetStartTime()
        {
            PlayerPrefs.SetString("start_jackpot", TimeUtils.GetCurrentTimeUnix().ToString());
        }

        public long GetStartTime()
        {
            return long.Parse(PlayerPrefs.GetString("start_jackpot"));
        }

        public long GetCurrentMini()
        {
            // Example: base 1000, rate 5 and 60 elapsed give 1000 + 5 × 60 = 1300; major and grand
            // follow the same formula.
            return mini_current + mini_increase * GetPassTime(); 
        }

        public long GetCurrentMajor()
        {
            return major_current + major_increase * GetPassTime();
        }

        public long GetCurrentGrand()
        {
            return grand_current + grand_increase * GetPassTime();
        }
        
        
    }
}
