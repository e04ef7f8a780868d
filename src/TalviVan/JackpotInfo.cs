/*
 * Turns the "fast_cash" section of a jackpot JSON payload into up to six tier records (mini,
 * minor, major, grand, big, super) and answers value, step and multiplier queries for them. A
 * tier's shown value is one of its two base amounts plus a running current_value. Which base
 * applies is chosen on every call by comparing ThemeSession.Instance.TotalBets with bet_limit, so
 * the same tier can show a different value once the total bet changes. The JsonData overload of
 * updata replaces current values from server "*_increased" fields, and the JackpotType overload
 * sets one tier's current value to its active base.
 */
using LitJson;
using UnityEngine;
using System;

namespace TalviVan
{
    /// <summary>
    /// One jackpot tier as read from JSON: a pair of base amounts, an integer step, a current
    /// accumulated value and an add multiplier.
    /// </summary>
    public class JackpotData
    {
        public long[] base_value;
        public int step;
        public long current_value;
        public float add_multipler;

        /// <summary>
        /// A field is filled only when its key is present; absent keys leave the defaults, so
        /// base_value stays null, and step, current_value and add_multipler stay 0.
        /// </summary>
        public JackpotData(JsonData data)
        {
            if (JsonUtil.Contains(data, "base"))
            {
                JsonData jsonData = JsonUtil.GetJsonData(data, "base");
                // Only the first two entries of the "base" array are read and any others are
                // ignored; FastCashJackpotInfo uses index 0 when total bets are below bet_limit
                // and index 1 when they are at or above it.
                base_value = new long[2];
                base_value[0] = (long)jsonData[0];
                base_value[1] = (long)jsonData[1];
            }

            if (JsonUtil.Contains(data, "step"))
            {
                step = JsonUtil.GetInt(data, "step");
            }

            if (JsonUtil.Contains(data, "add_multipler"))
            {
                add_multipler = JsonUtil.GetFloat(data, "add_multipler");
            }

            if (JsonUtil.Contains(data, "current"))
            {
                current_value = JsonUtil.GetLong(data, "current");
            }
        }
    }


    /// <summary>
    /// A tier field stays null when its key was missing from "fast_cash", and the getters read
    /// their tier directly, so only tiers that the payload contained may be queried.
    /// </summary>
    public class FastCashJackpotInfo : IJackpotInfo
    {
        private long bet_limit;
        private JackpotData mini_data;
        private JackpotData minor_data;
        private JackpotData major_data;
        private JackpotData grand_data;
        private JackpotData big_data;
        private JackpotData super_data;

        public FastCashJackpotInfo(JsonData jsonData)
        {
            JsonData fastcash_jsonData = JsonUtil.GetJsonData(jsonData, "fast_cash");
            // bet_limit is the TotalBets threshold that decides which base entry every tier getter
            // uses; 3000000 is passed to GetLong together with the key.
            bet_limit = JsonUtil.GetLong(fastcash_jsonData, "bet_limit", 3000000);

            if (JsonUtil.Contains(fastcash_jsonData, "mini"))
            {
                mini_data = new JackpotData(JsonUtil.GetJsonData(fastcash_jsonData, "mini"));
            }
            if (JsonUtil.Contains(fastcash_jsonData, "minor"))
            {
                minor_data = new JackpotData(JsonUtil.GetJsonData(fastcash_jsonData, "minor"));
            }
            if (JsonUtil.Contains(fastcash_jsonData, "major"))
            {
                major_data = new JackpotData(JsonUtil.GetJsonData(fastcash_jsonData, "major"));
            }
            if (JsonUtil.Contains(fastcash_jsonData, "grand"))
            {
                grand_data = new JackpotData(JsonUtil.GetJsonData(fastcash_jsonData, "grand"));
            }
            if (JsonUtil.Contains(fastcash_jsonData, "big"))
            {
                big_data = new JackpotData(JsonUtil.GetJsonData(fastcash_jsonData, "big"));
            }
            if (JsonUtil.Contains(fastcash_jsonData, "super"))
            {
                super_data = new JackpotData(JsonUtil.GetJsonData(fastcash_jsonData, "super"));
            }

        }

        /// <summary>
        /// Each "&lt;tier&gt;_increased" value that is present replaces that tier's current_value
        /// rather than adding to it; tiers whose key is absent keep their value.
        /// </summary>
        public void updata(JsonData data)
        {
            if (JsonUtil.Contains(data, "grand_increased"))
            {
                grand_data.current_value = JsonUtil.GetLong(data, "grand_increased");
            }
            if (JsonUtil.Contains(data, "major_increased"))
            {
                major_data.current_value = JsonUtil.GetLong(data, "major_increased");
            }
            if (JsonUtil.Contains(data, "minor_increased"))
            {
                minor_data.current_value = JsonUtil.GetLong(data, "minor_increased");
            }
            if (JsonUtil.Contains(data, "mini_increased"))
            {
                mini_data.current_value = JsonUtil.GetLong(data, "mini_increased");
            }
            if (JsonUtil.Contains(data, "big_increased"))
            {
                big_data.current_value = JsonUtil.GetLong(data, "big_increased");
            }
            if (JsonUtil.Contains(data, "super_increased"))
            {
                super_data.current_value = JsonUtil.GetLong(data, "super_increased");
            }
        }

        /// <summary>
        /// Resets one tier, typically after it is hit: its current_value becomes the base currently
        /// in force from GetBaseValue. Types outside the six handled cases change nothing.
        /// </summary>
        public void updata( JackpotType type)
        {
            switch (type)
            {
                case JackpotType.GRAND:
                    grand_data.current_value = GetBaseValue(type);
                    break;
                case JackpotType.MAJOR:
                    major_data.current_value = GetBaseValue(type);
                    break;
                case JackpotType.MINOR:
                    minor_data.current_value = GetBaseValue(type);
                    break;
                case JackpotType.MINI:
                    mini_data.current_value = GetBaseValue(type);
                    break;
                case JackpotType.BIG:
                    big_data.current_value = GetBaseValue(type);
                    break;
                case JackpotType.SUPER:
                    super_data.current_value = GetBaseValue(type);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Example: with bet_limit 3000000, TotalBets 2000000 and a grand base pair [100000,
        /// 500000], the comparison picks index 0, so a current_value of 2500 gives 102500; at
        /// exactly 3000000 the strict less-than picks index 1 instead.
        /// </summary>
        public long GetGrandValue()
        {
            long base_value = ThemeSession.Instance.TotalBets < bet_limit ? grand_data.base_value[0] : grand_data.base_value[1];
            return base_value + grand_data.current_value;
        }

        public long GetMajorValue()
        {
            long base_value = ThemeSession.Instance.TotalBets < bet_limit ? major_data.base_value[0] : major_data.base_value[1];
            return base_value + major_data.current_value;
        }

        public long GetMiniValue()
        {
            long base_value = ThemeSession.Instance.TotalBets < bet_limit ? mini_data.base_value[0] : mini_data.base_value[1];

            Debug.Log("mini base_value:" + base_value);
            return base_value + mini_data.current_value;
        }

        public long GetMinorValue()
        {
            long base_value = ThemeSession.Instance.TotalBets < bet_limit ? minor_data.base_value[0] : minor_data.base_value[1];

            Debug.Log("minor base_value:" + base_value);
            return base_value + minor_data.current_value;
        }

        public long GetBigValue()
        {
            long base_value = ThemeSession.Instance.TotalBets < bet_limit ? big_data.base_value[0] : big_data.base_value[1];
            Debug.Log("big base_value:" + base_value);
            return base_value + big_data.current_value;
        }

        public long GetSuperValue()
        {
            long base_value = ThemeSession.Instance.TotalBets < bet_limit ? super_data.base_value[0] : super_data.base_value[1];
            return base_value + super_data.current_value;
        }

        /// <summary>
        /// Makes the same band choice as the value getters, keyed by type; any type outside the six
        /// tiers returns 0.
        /// </summary>
        private long GetBaseValue(JackpotType type)
        {
            switch (type)
            {
                case JackpotType.GRAND:
                    return ThemeSession.Instance.TotalBets < bet_limit ? grand_data.base_value[0] : grand_data.base_value[1];
                case JackpotType.MAJOR:
                    return ThemeSession.Instance.TotalBets < bet_limit ? major_data.base_value[0] : major_data.base_value[1];
                case JackpotType.MINOR:
                    return ThemeSession.Instance.TotalBets < bet_limit ? minor_data.base_value[0] : minor_data.base_value[1];
                case JackpotType.MINI:
                    return ThemeSession.Instance.TotalBets < bet_limit ? mini_data.base_value[0] : mini_data.base_value[1];
                case JackpotType.BIG:
                    return ThemeSession.Instance.TotalBets < bet_limit ? big_data.base_value[0] : big_data.base_value[1];
                case JackpotType.SUPER:
                    return ThemeSession.Instance.TotalBets < bet_limit ? super_data.base_value[0] : super_data.base_value[1];
                default:
                    return 0L;
            }
        }

        /// <summary>
        /// The step is stored as an int and widened to long here.
        /// </summary>
        public long GetGrandStep()
        {
            return grand_data.step;
        }

        public long GetBigStep()
        {
            return big_data.step;
        }

        public long GetSuperStep()
        {
            return super_data.step;
        }

        public float GetMiniMultiplier()
        {
            return mini_data.add_multipler;
        }


        public float GetMinorMultiplier()
        {
            return minor_data.add_multipler;
        }

        public float GetMajorMultiplier()
        {
            return major_data.add_multipler;
        }

        public long GetBetLimit()
        {
            return bet_limit;
        }
    }
}
