/*
 * Holds the state of a free daily-bonus wheel behind IWheelData. UpdateData sets the remaining
 * spin count, UpdateDailyBonusConfig loads the per-cell reward table, and UpdateDailyBonusData
 * stores where the wheel stopped and the three reward parts, which GetWheelWins adds up. The
 * paid-wheel members return fixed zeros or null because this wheel has no paid tier.
 */
using UnityEngine;
namespace EvleRio
{
    public class DreamWheel : IWheelData
    {
        /// <summary>
        /// this is used for freespin times.
        /// </summary>
        int wheelTimes;
        /// <summary>
        /// 转盘每个格子的奖励数。
        /// </summary>
        int[] dailybonusConfig;
        /// <summary>
        /// Index表示转盘转到的第几个格子。
        /// </summary>
        int index;
        /// <summary>
        /// 签到第几天。
        /// </summary>
        int calender;
        /// <summary>
        /// 玩家的vip大厅。
        /// </summary>
        private int level;
        /// <summary>
        /// 签到奖励的数量。
        /// </summary>
        long returnBonus;
        /// <summary>
        /// 签到奖励的vip的提升
        /// </summary>
        long levelBonus;
        /// <summary>
        /// 这次转盘的数量
        /// </summary>
        long wheelBonus;

        public DreamWheel()
        {

        }
        /// <summary>
        /// spin结束后，可能玩家还会playing another bonus, 这里统一处理逻辑.
        /// 如果wheelTimes 大于0， 表示playing free spin情况下，触发的转盘获得的freespi
        /// 
        /// 如果== 0， 表示玩家触发daily bonus。
        /// </summary>
        public void DecreaseFreeTimes()
        {
            // Decrements with no lower bound; only UpdateData sets the count again from server
            // data.
            wheelTimes--;
        }
        public void DecreasePaidTimes()
        {
            return; //这是免费轮盘，没有paid spin，所以并不需要做动作
        }
        /// <summary>
        /// 获取Calender的天数。
        /// </summary>
        /// <returns></returns>
        public int GetCalender()
        {
            return calender;
        }
        public int[] GetConfig()
        {
            return dailybonusConfig;
        }

        /// <summary>
        /// Ignores vipLev and always returns 0 for this wheel.
        /// </summary>
        public int GetDailyBonusVipBenefits(int vipLev)
        {
            return 0;
        }

        public int GetFreeWheelTimes()
        {
            return wheelTimes;
        }

        public int GetLevel()
        {
            return level;
        }

        public long GetLevelBonusWin()
        {
            return levelBonus;
        }

        /// <summary>
        /// Returns null, so code reading the paid table through IWheelData must allow for a null
        /// array from this wheel.
        /// </summary>
        public int[] GetPaidConfig()
        {
            return null;
        }

        public int GetPaidWheelMultiply()
        {
            return 0;
        }

        public int GetPaidWheelTimes()
        {
            return 0;
        }

        public int GetPaidWheelStrategy()
        {
            return 0; //免费轮盘，显示Paid Times(为0)
        }

        public int GetPointIndex()
        {
            return index;
        }

        public long GetReturnBonusWin()
        {
            return returnBonus;
        }

        public long GetWheelBonusWin()
        {
            return wheelBonus;
        }
        public void UpdateDailyBonusConfig(EvviRex.ReceiveMessage message)
        {
            LitJson.JsonData Data = message.Data;
            // Replaces the whole table from the JSON array under daily_wheel_config; the index
            // stored later by UpdateDailyBonusData points into this array.
            this.dailybonusConfig = JsonUtil.TransformJArrayToIntArray(Data["daily_wheel_config"]);
        }
        public void UpdateDailyBonusData(EvviRex.ReceiveMessage message)
        {
            LitJson.JsonData Data = message.Data;
            // All six fields are overwritten together from one message, so the getters describe
            // the same spin result until the next message.
            index = JsonUtil.GetInt(Data, "position");
            returnBonus = JsonUtil.GetLong(Data, "days_rewards");
            levelBonus = JsonUtil.GetLong(Data, "level_rewards");
            wheelBonus = JsonUtil.GetLong(Data, "wheel_fall_bonus");
            calender = JsonUtil.GetInt(Data, "checkindays");
            level = JsonUtil.GetInt(Data, "level");
        }
        public void UpdateData(LitJson.JsonData data)
        {
            // A missing daily_bonus key yields 0 spins.
            wheelTimes = JsonUtil.GetInt(data, "daily_bonus", 0);
        }
        public long GetWheelWins()
        {
            // Sums the three parts stored by UpdateDailyBonusData; for example wheelBonus 2000,
            // levelBonus 500 and returnBonus 1000 give 3500.
            return wheelBonus + levelBonus + returnBonus;
        }
    }
}
