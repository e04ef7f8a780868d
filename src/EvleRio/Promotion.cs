/*
 * Describes one sales promotion parsed from server JSON: its name, asset bundle, sale items, show
 * rules and derived asset paths. IsAvailable decides whether the promotion may appear in a scene.
 * It checks the rule ranges against registration age, time since the last open, time since the
 * last purchase, spin count, purchase count and coins. The open and purchase history lives in
 * PlayerPrefs keyed by the promotion name. SetLastOpen and Increase write it and the rule checks
 * read it back, so renaming a promotion starts its history afresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using CalneTia;
using PritaTra;
namespace EvleRio
{
	public class Promotion
	{
		public Promotion()
		{
	
		}

        
        /// <summary>
        /// 促销的名字
        /// </summary>
        /// <value>The name.</value>
        public string name { get; private set; }
        /// <summary>
        /// AssetsBundle
        /// </summary>
        /// <value>The assetsbundle.</value>
        public string assetsbundle { get; private set; }
        /// <summary>
        /// 售卖项列表
        /// </summary>
        /// <value>The saleitem list.</value>
        public List<SaleItem> saleitem_list { get; private set; }

        public PromotionShowRules show_rules { get; private set; }

        public int downloadCount = 0;

        public void InitProtion(JsonData data)
        {
            name = JsonUtil.GetString(data, "name");
            // An absent or empty assetsbundle falls back to the lowercased name; for example,
            // "ThemeSale" gives "themesale".
            this.assetsbundle = JsonUtil.GetString(data, "assetsbundle", string.Empty);
            if(string.IsNullOrEmpty(assetsbundle))
            {
                this.assetsbundle = this.name.ToLower();
            }
            // sale_items and show_rules are read by direct indexing, so InitProtion relies on both
            // keys being present.
            JsonData jsonArray = data["sale_items"];
            saleitem_list = new List<SaleItem>();
            for (int i = 0; i < jsonArray.Count; i++)
            {
                JsonData jd = jsonArray[i];
                SaleItem si = new SaleItem(jd);
                saleitem_list.Add(si);
            }
            this.show_rules = new PromotionShowRules(data["show_rules"]);
        }

        public string GetAssetPath()
        {
            return "sales/" + this.assetsbundle;
        }

        public string GetLocalPath()
        {
            return this.GetAssetPath() + ".bytes";
        }

        #region Prefab制作部分方法
        public string GetPrefabName()
        {
            // Example: bundle "themesale" gives "sales/themesale/fab_promotion_themesale".
            return GetAssetPath() + "/fab_promotion_" + assetsbundle;
        }

        public string GetAssetsUrl()
        {
            // Joins the platform-specific base with the .bytes path; for example, "res/android/"
            // plus "sales/themesale.bytes".
            return GameConfig.GetResourcePath() + GetLocalPath();
        }
        #endregion

        public bool IsResourceReady()
        {
            return FileUtils.IsFileExist(this.GetAssetPath());
        }


        public bool IsAvailable(string scene)
        {
            try
            {
                // A null scene skips every rule and counts as available.
                if (scene == null)
                {
                    return true;
                }
                // A scene not listed in open_scenes falls through to the final false without any
                // range being checked.
                if (show_rules.open_scenes.Contains(scene))
                {
                    #region time rule
                    // Absent rules are parsed as the default range Min 0, Max -1, which passes any
                    // value of 0 or more, so only configured rules can reject. The checks run in
                    // order: registration age, last open, last buy, spins, purchases, coins. The
                    // first failing rule returns false.
                    if (show_rules.past_time_register != null)
                    {
                        Debug.Log(this.name + " past_time_register.Max:" + show_rules.past_time_register.Max+ "   past_time_register.Min:" + show_rules.past_time_register.Min);
                        if (CheckRule(show_rules.past_time_register, GetCreatTime()) == false)
                        {
                            Debug.Log("时长不满足");
                            return false;
                        }
                    }
                    if (show_rules.past_time_last_open != null)
                    {
                        Debug.Log(this.name + " past_time_last_open.Max:" + show_rules.past_time_last_open.Max + "   past_time_last_open.Min:" + show_rules.past_time_last_open.Min);
                        if (CheckRule(show_rules.past_time_last_open, GetLastOpen()) == false)
                        {
                            Debug.Log("弹出不满足");
                            return false;
                        }
                    }
                    if (show_rules.past_time_last_buy != null)
                    {
                        Debug.Log(this.name + " past_time_last_buy.Max:" + show_rules.past_time_last_buy.Max + "   past_time_last_buy.Min:" + show_rules.past_time_last_buy.Min);
                        if (CheckRule(show_rules.past_time_last_buy, GetLastBuy()) == false)
                        {
                            Debug.Log("购买不满足");
                            return false;
                        }
                    }
                    #endregion
                    if (show_rules.spin_count != null)
                    {
                        Debug.Log(this.name + " spin_count.Max:" + show_rules.spin_count.Max + "   spin_count.Min:" + show_rules.spin_count.Min);
                        if (CheckRule(show_rules.spin_count, GetSpinCount()) == false)
                        {
                            Debug.Log("Spin不满足");
                            return false;
                        }
                    }
                    if (show_rules.payment_count != null)
                    {
                        Debug.Log(this.name + " payment_count.Max:" + show_rules.payment_count.Max + "   payment_count.Min:" + show_rules.payment_count.Min);
                         if (CheckRule(show_rules.payment_count, GetBuyCount()) == false)
                        {
                            Debug.Log("支付不满足");
                            return false;
                        }
                    }
                    if (show_rules.user_coins != null)
                    {
                        Debug.Log(this.name + " user_coins.Max:" + show_rules.user_coins.Max + "   user_coins.Min:" + show_rules.user_coins.Min);
                         // Coins come from the shared user object at call time, so the same
                         // promotion can pass or fail as the balance changes.
                         if (CheckRule(show_rules.user_coins, UserData.user.GetCoins()) == false)
                        {
                            Debug.Log("coins不满足");
                            return false;
                        }
                    }
                    return true;
                }
            }
            catch(Exception e)
            {
                // Any exception during the checks, such as an unset UserData.user, is logged and
                // the promotion is treated as unavailable.
                UnityEngine.Debug.LogError(e);
            }
            return false;
        }

        private bool CheckRule(ValueRange interval,long condition)
        {
            // Max -1 means there is no upper bound, so only condition >= Min is required.
            if(interval.Max == -1)
            {
                if(condition < interval.Min)
                {
                    return false;
                }
                return true;
            }
            else if(condition >= interval.Max)
            {
                return false;
            }
            else if(condition < interval.Min)
            {
                return false;
            }
            return true;
        }


        private long GetCreatTime()
        {
            // Elapsed time since the account's creation time, divided by 60 with integer division,
            // so a difference of 150 gives 2.
            return (TimeUtils.GetCurrentTimeUnix() - UserData.user.GetCreateTime()) / 60;
        }

        private long GetLastOpen()
        {
            // A promotion never opened reads as 0, so the elapsed value is measured from time 0
            // and is large enough to pass any minimum.
            long lastOpen = Convert.ToInt64(PlayerPrefs.GetString(this.name + "_Last_Open_Time", "0"));
            return (TimeUtils.GetCurrentTimeUnix() - lastOpen) / 60;
        }

        public void SetLastOpen()
        {
            PlayerPrefs.SetString(this.name + "_Last_Open_Time" , TimeUtils.GetCurrentTimeUnix().ToString());
        }

        private long GetLastBuy()
        {
            long LastBuy = Convert.ToInt64(PlayerPrefs.GetString("Last_Buy_Time." + this.name,"0"));
            return (TimeUtils.GetCurrentTimeUnix() - LastBuy ) / 60;
        }

        public long GetSpinCount()
        {
            return UserData.user.GetSpinTimes();
        }

        public int GetBuyCount()
        {
            // The key is the name followed directly by "Buy_Count" with no separator; a missing
            // key reads as 0.
            return PlayerPrefs.GetInt(this.name + "Buy_Count", 0);
        }

        public void Increase()
        {
            // Records the purchase time under "Last_Buy_Time." plus the name and raises the
            // purchase count; these feed the past_time_last_buy and payment_count rules.
            PlayerPrefs.SetString("Last_Buy_Time." + this.name, TimeUtils.GetCurrentTimeUnix().ToString());
            PlayerPrefs.SetInt(this.name + "Buy_Count" , GetBuyCount() + 1);
        }

	}
}
