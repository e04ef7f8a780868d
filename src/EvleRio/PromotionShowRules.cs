/*
 * Parses a promotion's show_rules object into numeric ranges and a list of allowed scene names.
 * Every range property is always assigned, because a missing key yields the default open range.
 * ValueRange holds a Min and an optional Max, with -1 standing for no upper bound;
 * Promotion.CheckRule reads it that way.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
namespace EvleRio
{    
    public class ValueRange
    {
        public ValueRange(JsonData data)
        {
            // Each element is turned back into JSON text and converted, so a numeric element such
            // as 30 becomes the int 30.
            this.Min = System.Convert.ToInt32(JsonMapper.ToJson(data[0]));
            // A one-element array such as [30] means 30 or more and is recorded with Max -1;
            // [10,60] sets both bounds.
            if(data.Count == 1)
            {
                this.Max = -1;
            }
            else
            {
                this.Max = System.Convert.ToInt32(JsonMapper.ToJson(data[1]));
            }
        }
        
        public ValueRange()
        {
            // Under Promotion.CheckRule this default accepts any non-negative value.
            this.Min = 0;
            this.Max = -1;
        }

        public ValueRange(int _min,int _max)
        {
            Min = _min;
            Max = _max;
        }

        public int Max { get; private set; }

        public int Min { get; private set; }

    
    }

    public class PromotionShowRules
    {
    
        public PromotionShowRules(JsonData data)
        {
            this.past_time_register = GetValueRange(data, "past_time_register");
            this.past_time_last_open = GetValueRange(data, "past_time_last_open");
            this.past_time_last_buy = GetValueRange(data, "past_time_last_buy");
            this.spin_count = GetValueRange(data, "spin_count");
            this.payment_count = GetValueRange(data, "payment_count");
            this.user_coins = GetValueRange(data, "user_coins");
            open_scenes = new List<string>();
            // Without open_scenes the list stays empty, and Promotion.IsAvailable then rejects
            // every non-null scene.
            if (JsonUtil.Contains(data,"open_scenes"))
            {
                JsonData scenes = JsonUtil.GetJsonData(data,"open_scenes");
                for (int i = 0; i < scenes.Count; i++)
                {
                    // ToJson writes a string element with its quotes, which are stripped here, so
                    // "Lobby" is stored as Lobby.
                    open_scenes.Add(JsonMapper.ToJson(scenes[i]).Replace("\"", string.Empty));
                }
            }
        }

        public ValueRange past_time_register { get; private set; }

        public ValueRange past_time_last_open { get; private set; }

        public ValueRange past_time_last_buy { get; private set; }

        public ValueRange spin_count { get; private set; }

        public ValueRange payment_count { get; private set;}

        public ValueRange user_coins { get; set; }

        public List<string> open_scenes { get; private set; }

        private ValueRange GetValueRange(JsonData data, string key)
        {
            if (JsonUtil.Contains(data, key))
            {
                return new ValueRange(JsonUtil.GetJsonData(data, key));
            }
            return new ValueRange();
        }
    }
}
