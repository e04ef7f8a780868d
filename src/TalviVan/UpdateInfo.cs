/*
 * Two lazily shared singletons holding server settings. UpdateInfo.BuildRegisterData reads
 * update_info, sets the update bonus and text, compares the app version with the latest and oldest
 * versions, and passes the same object to RateData.BuildRateConfig for win ratio and spin ranges.
 * show_coins is filled separately through BuildShowCoins, which LoadingGame calls with the game
 * config's update_app_coins.
 */
namespace TalviVan
{
    using LitJson;
    using System;
    using UnityEngine;
    using PritaTra;
    using UnityEngine.UI;

    public class RateData
    {
        private static RateData _instance = new RateData();


        public int min_spin_times
        {
            get;
            private set;
        }

        public int max_spin_times
        {
            get;
            private set;
        }

        public WinType win_type
        {
            get;
            private set;
        }

        public long min_spin_step
        {
            get;
            private set;
        }

        public long max_spin_step
        {
            get;
            private set;
        }

        public long spin_times_separate
        {
            get;
            private set;
        }

        private float win_ratio;


        public static RateData GetInstance()
        {
            return _instance;
        }

        public void BuildRateConfig(JsonData RateJsonData)
        {
            win_ratio = JsonUtil.GetFloat(RateJsonData, "win_ratio");

            win_type = WinTypeHelper.GetWinTypeWithWinRatio(win_ratio);

            JsonData spin_times_range = JsonUtil.GetJsonData(RateJsonData, "spin_range");

            if(spin_times_range != null)
            {
              // spin_range is expected to be a [min, max] pair. When the key is missing, the
              // previous values stay.
              min_spin_times = (int)spin_times_range[0];
              max_spin_times = (int)spin_times_range[1];
            }

            JsonData spin_times_step = JsonUtil.GetJsonData(RateJsonData, "spin_intervals");

            if(spin_times_step != null)
            {
              // spin_intervals is read as ints and widened into the long properties.
              min_spin_step = (int)spin_times_step[0];
              max_spin_step = (int)spin_times_step[1];
            }

            // The result is logged only; nothing here checks that min is at most max.
            spin_times_separate = JsonUtil.GetLong(RateJsonData, "spin_times_separate");

            Debug.Log("min_spin_times:" + min_spin_times
                    + "    max_spin_times:" + max_spin_times
                    + "    win_ratio:" + win_ratio
                    + "    min_spin_step:" + min_spin_step
                    + "    max_spin_step:" + max_spin_step
                    + "    spin_times_separate:" + spin_times_separate);
        }
    }

    public class UpdateInfo
    {
        private static UpdateInfo _instance = new UpdateInfo();


        public long show_coins
        {
            get;
            private set;
        }

        public long update_app_coins
        {
            get;
            private set;
        }

        public string description
        {
            get;
            private set;
        }

        private int need_update;


        public static UpdateInfo GetInstance()
        {
            return _instance;
        }

        public void BuildRegisterData(JsonData jsonData)
        {
            try
            {
                JsonData updateData = JsonUtil.GetJsonData(jsonData, "update_info");

                if (updateData != null)
                {
                    update_app_coins = JsonUtil.GetLong(updateData, "update_app_coins", 0);

                    string latest_version_string = JsonUtil.GetString(updateData, "latest_version", Application.version);

                    // Versions are compared as integers after removing the dots, so "1.2.3"
                    // becomes 123. A missing key defaults to Application.version, which makes it
                    // equal to the running version.
                    int latest_version = Convert.ToInt32(latest_version_string.Replace(".", string.Empty));

                    string oldest_verison_string = JsonUtil.GetString(updateData, "oldest_verison", Application.version);

                    int oldest_verison = Convert.ToInt32(oldest_verison_string.Replace(".", string.Empty));

                    description = JsonUtil.GetString(updateData, "description", "Update now and get update bonus!");

                    RateData.GetInstance().BuildRateConfig(updateData);

                    Debug.Log("latest_version_string:" + latest_version_string + "   latest_version:" + latest_version
                              + "  oldest_verison_string:" + oldest_verison_string + "  oldest_verison:" + oldest_verison);

                    int version;
                    // If the running version does not parse, version stays 0 and is below any
                    // positive oldest_verison.
                    int.TryParse(Application.version.Replace(".", string.Empty), out version);

                    // need_update 2 forces an update and 1 suggests one. Example: running 1.2.0
                    // (120), oldest 1.1.0 (110), latest 1.3.0 (130) gives 1. When neither applies,
                    // the value from an earlier call is kept.
                    if (version < oldest_verison)
                    {
                        need_update = 2;
                    }
                    else if (version < latest_version)
                    {
                        need_update = 1;
                    }
                }
            }
            catch (Exception e)
            {
                // A conversion error, such as a non-numeric version string, is logged here. Any
                // fields set before the error keep their new values.
                Debug.LogException(e);
            }
        }

        public bool IsUpdateTip()
        {
            return need_update == 1;
        }

        public bool IsForceUpdate()
        {
            return need_update == 2;
        }

        public void BuildShowCoins(long coins)
        {
            // Kept apart from update_app_coins, which BuildRegisterData fills from the register
            // data.
            show_coins = coins;
        }

        public void ClearUpdateCoins()
        {
            update_app_coins = 0;
        }
    }
}
