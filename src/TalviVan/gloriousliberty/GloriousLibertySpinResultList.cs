/*
 * Turns a spin response into a list of this theme's spin results, one per entry in spin_list. Data
 * that belongs to the whole response is spread over the results: experience info goes to the first
 * one, jackpot wins to the last one, and jackpot info, the Times counter and the collect reward to
 * every one. Code that looks up jackpot coins therefore finds them only on the final result.
 */
using LitJson;
using System.Collections.Generic;

namespace TalviVan.gloriousliberty
{
    public class GloriousLibertySpinResultList : SpinResultList
    {
        public GloriousLibertySpinResultList(JsonData data) : base(data)
        {
            // The base constructor runs first, and its list is replaced here by one holding this
            // theme's results.
            resultList = new List<SpinResult>();
            JsonData jsonData = data["spin_list"];
            JackpotWinList = ParseJackpotList(data);
            for (int i = 0; i < jsonData.Count; i++)
            {
                GloriousLibertySpinResult spinResult = new GloriousLibertySpinResult(jsonData[i]);
                // Every result gets an empty list first, so results other than the last never hold
                // a null jackpot list.
                spinResult.JackpotWinList = new List<JackpotWin>();
                if (i == 0)
                {
                    spinResult.UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                }

                spinResult.JackpotInfo = JsonUtil.GetJsonData(data, "jackpot_info");
                if (i == jsonData.Count - 1)
                {
                    spinResult.JackpotWinList = this.JackpotWinList;
                }
                spinResult.Times = JsonUtil.GetInt(data, "times", 0);
                spinResult.Collect_Rewards = JsonUtil.GetLong(data, "collect_rewards");

                resultList.Add(spinResult);
            }
        }

        public List<JackpotWin> JackpotWinList { get; private set; }

        
        public GloriousLibertySpinResultList(List<SpinResult> spinResultList, int RespinCount) : base(spinResultList, RespinCount)
        {
        }

        /// <summary>
        /// Returns an empty list when the response has no jackpot_list key.
        /// </summary>
        private List<JackpotWin> ParseJackpotList(JsonData data)
        {
            List<JackpotWin> jackpotWinList = new List<JackpotWin>() ;
            if (((System.Collections.IDictionary)data).Contains("jackpot_list"))
            {
                JsonData jackpot_list = data["jackpot_list"];
                for (int i = 0; i < jackpot_list.Count; i++)
                {
                    JsonData jsdata = jackpot_list[i];
                    JackpotWin jackpotWin = new JackpotWin(jsdata);
                    jackpotWinList.Add(jackpotWin);
                }
            }
            return jackpotWinList;
        }

        
    }
    
    
}
