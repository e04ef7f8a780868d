/*
 * Holds reward amounts and a per-popup ad switch table, built either from explicit values or from
 * server JSON. IsAdOpen reads the switch table and returns false whenever it cannot give a
 * definite answer.
 */
using LitJson;
using UnityEngine;

namespace EvleRio
{
    public class GameConf
    {
        public GameConf(long timging_bonus_reward, long facebook_reward, long ad_reward)
        {
            this.timging_bonus_reward = timging_bonus_reward;
            this.facebook_reward = facebook_reward;
            this.ad_reward = ad_reward;
        }
        
        public GameConf(JsonData data)
        {
            this.timging_bonus_reward = JsonUtil.GetLong(data,"timging_bonus_reward");
            this.facebook_reward = JsonUtil.GetLong(data, FACEBOOK_REWARD_KEY);
            this.ad_reward = JsonUtil.GetLong(data, "ad_reward");
            // ad_switch is optional; when it is absent the array stays null and every IsAdOpen
            // call returns false.
            JsonData adSwitchJD = JsonUtil.GetJsonData(data,AD_SWITCH_KEY);
            if (adSwitchJD != null)
            {
                this._ad_switch_array = JsonUtil.TransformJArrayToIntArray(adSwitchJD);
            }
        }

        public const string FACEBOOK_REWARD_KEY = "facebook_reward";

        public const string AD_SWITCH_KEY = "ad_switch";

        public long timging_bonus_reward;

        public long facebook_reward;

        public long ad_reward;


        private int[] _ad_switch_array { get; set; }

        public bool IsAdOpen(int wantToWatchPopTypeNum)
        {
            try
            {
                // Index 0 is never treated as a popup type, and negative or out-of-range indices
                // count as off rather than as errors. Example: with ad_switch [0,1,0], IsAdOpen(1)
                // is true, while IsAdOpen(2) and IsAdOpen(3) are false.
                if (wantToWatchPopTypeNum == 0 || _ad_switch_array == null || wantToWatchPopTypeNum < 0 || wantToWatchPopTypeNum >= _ad_switch_array.Length)
                {
                    return false;
                }
                // Any nonzero entry turns the ad on, not only 1.
                bool adOpen = this._ad_switch_array[wantToWatchPopTypeNum] == 0 ? false : true;

                return adOpen;
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
                return false;
            }
            
        }
    }
}
