/*
 * Reads one spin's response into a result that also holds this theme's bonus data: the bonus
 * count, bonus features with their position, type and value, and the hit-line win. The result list
 * sets the jackpot wins, collect reward and Times counter after construction. When six or more
 * bonus features are present and there is a win, the JSON constructor splits the win into the line
 * part and OtherWin, and bases the win type on the line part only.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.gloriousliberty
{
    public class BonusFeature
    {
        public Position position;
        public string type;
        public string coins;
        public BonusFeature(JsonData jsonData)
        {
            // Each feature is a JSON array: elements 1 and 0 build the position, in that order,
            // element 2 is the type, such as JACKPOT or TOTAL_BET, and element 3 is the value as a
            // string.
            position = new Position(int.Parse(jsonData[1].ToString()), int.Parse(jsonData[0].ToString()));
            type = jsonData[2].ToString();
            coins = jsonData[3].ToString();
        }
    }
    public class GloriousLibertySpinResult : SpinResult
    {
        public GloriousLibertySpinResult(JsonData data) : base(data)
        {
            OtherWin = 0;
            Bonus_Count = JsonUtil.GetInt(data, "bonus_count");
            // bonus_features is read without a fallback, so each spin object must contain it.
            Bonus_Feature = GetBonus_Feature(data["bonus_features"]);
            HitLineWin = JsonUtil.GetLong(data, "hitline_win",0);

            
            Debug.Log("-TotalWins+++"+TotalWins);
            // Example: TotalWins 12000, hitline_win 2000 and a total bet of 1000 give OtherWin
            // 10000, TotalWins 2000, and a win type for a ratio of 2.0. If hitline_win is missing
            // it reads 0, so the whole win moves to OtherWin.
            if (Bonus_Feature.Count >= 6 && TotalWins != 0)
            {
                OtherWin = TotalWins - HitLineWin;
                TotalWins = HitLineWin;
                this.WinType = WinTypeHelper.GetWinTypeWithWinRatio((float)TotalWins / ThemeSession.Instance.TotalBets);
            }
            Debug.Log("-TotalWins+++"+TotalWins);

        }

        /// <summary>
        /// Gives every bonus and jackpot field an empty value, so code that reads them finds no
        /// bonuses.
        /// </summary>
        public GloriousLibertySpinResult(List<List<Item>> itemList) : base(itemList)
        {
            Bonus_Count = 0;
            Bonus_Feature = new List<BonusFeature>();
            JackpotWinList = new List<JackpotWin>();
            Collect_Rewards = 0;
            
            HitLineWin = 0;
            OtherWin = 0;
            Times = 0;
        }

        public GloriousLibertySpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, long totalWins, int freeSpinCount,   int chooseFreeSpin) : base(itemList,hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
        }

        public int Bonus_Count { get; private set; }
        public List<BonusFeature> Bonus_Feature { get; private set; }
        public List<JackpotWin> JackpotWinList { set; get; }
        public long Collect_Rewards { get; set; }
        public long HitLineWin { get; private set; }
        public long OtherWin { get; set; }
        public int Times { get; set; }

        private List<BonusFeature> GetBonus_Feature(JsonData data)
        {
            var feature = new List<BonusFeature>();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData jsonData = data[i];
                feature.Add(new BonusFeature(jsonData));
            }
            return feature;
        }

    }
    
}
