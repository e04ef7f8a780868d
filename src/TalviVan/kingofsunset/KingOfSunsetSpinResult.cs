/*
 * Extends the base spin result with King of Sunset fields read from the server JSON: super free
 * spin flag and count, second-chance state, a multiplier, scatter totals, a lion count and an
 * acceleration string. The JSON constructor also strips multiplier items with item ID 101 from the
 * inherited MultiplierItems list. The item-list constructor, used for results built without JSON,
 * sets every extra integer field to zero.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetSpinResult : SpinResult
    {
        /// <summary>
        /// 是否超级免费旋转
        /// </summary>
        public int IsSuperFreeSpin { get; private set; }

        /// <summary>
        /// 超级免费旋转次数
        /// </summary>
        public int SuperFreeSpin { get; private set; }

        /// <summary>
        /// 是否进入第二次机会
        /// </summary>
        public int IsSecondChance { get; private set; }

        /// <summary>
        /// 第二次机会结果
        /// </summary>
        public int SecondChance { get; private set; }

        /// <summary>
        /// 倍数
        /// </summary>
        public int Multiplier { get; private set; }

        /// <summary>
        /// 免费旋转到达次数
        /// </summary>
        public int ScatterCount { get; private set; }

        /// <summary>
        /// 赢得的Scatter
        /// </summary>
        public int ScatterWin { get; private set; }

        /// <summary>
        /// Lion出现的个数
        /// </summary>
        public int LionCount { get; private set; }

        /// <summary>
        /// 加速状态
        /// </summary>
        public string Acceleration { get; private set; }

        public KingOfSunsetSpinResult(JsonData data) : base(data)
        {
            List<int> removeIndex = new List<int>();
            // Missing integer keys default to 0. The key names, including is_supper and
            // supper_free_spin, must match the JSON exactly.
            IsSuperFreeSpin = JsonUtil.GetInt(data, "is_supper", 0);
            SuperFreeSpin = JsonUtil.GetInt(data, "supper_free_spin", 0);
            IsSecondChance = JsonUtil.GetInt(data, "is_second_chance", 0);
            SecondChance = JsonUtil.GetInt(data, "second_chance", 0);
            Multiplier = JsonUtil.GetInt(data, "multiplier", 0);
            ScatterCount = JsonUtil.GetInt(data, "scatter_count", 0);
            ScatterWin = JsonUtil.GetInt(data, "scatter_win", 0);
            LionCount = JsonUtil.GetInt(data, "lion_count", 0);
            // Acceleration defaults to the string False here but to an empty string in the
            // item-list constructor, so the two constructors use different no-data values.
            Acceleration = JsonUtil.GetString(data, "acceleration", "False");

            for (int i = 1; i <= MultiplierItems.Count; i++)
            {
                if (MultiplierItems[i - 1].GetItemID() == 101)
                {
                    removeIndex.Add(i - 1);
                }
            }

            // Indices were gathered in ascending order, so removing from the last one first keeps
            // the earlier indices valid. With matches at 1 and 3, index 3 is removed first, then
            // index 1.
            for (int i = removeIndex.Count; i > 0; i--)
            {
                MultiplierItems.RemoveAt(removeIndex[i - 1]);
                Debug.Log("removed");
            }
        }

        public KingOfSunsetSpinResult(List<List<Item>> itemList) : base(itemList)
        {
            IsSuperFreeSpin = 0;
            SuperFreeSpin = 0;
            IsSecondChance = 0;
            SecondChance = 0;
            Multiplier = 0;
            ScatterCount = 0;
            ScatterWin = 0;
            LionCount = 0;
            Acceleration = string.Empty;
        }
    }
}
