/*
 * Builds the list of spin results for this theme from a server response. Each entry of spin_list
 * becomes a LionDanceSpinResult. Only the first result receives the level and coin info from
 * exp_info, every result gets jackpot_info, and only the last carries the jackpot wins parsed from
 * jackpot_list while the others get empty lists.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 基础结果的存储.
/// </summary>
namespace TalviVan.liondance
{
    public class LionDanceSpinResultList : SpinResultList
    {
        public LionDanceSpinResultList(JsonData data) : base(data)
        {
            // A fresh list is assigned so that it holds only the results built below.
            this.resultList = new List<SpinResult>();
            JsonData spin_list = data["spin_list"];
            JackpotWinList = ParseJackpotList(data);
            for (int i = 0; i < spin_list.Count; i++)
            {
                LionDanceSpinResult spinResult = new LionDanceSpinResult(spin_list[i], RespinCount);
                spinResult.JackpotWinList = new List<JackpotWin>();
                if (i == 0)
                {
                    spinResult.UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                }
	            spinResult.JackpotInfo = JsonUtil.GetJsonData(data, "jackpot_info");
                if (i ==spin_list.Count -1)
                {
                    spinResult.JackpotWinList = JackpotWinList;
                }
                
                this.resultList.Add(spinResult);
            }
        }

        public LionDanceSpinResultList(List<SpinResult> spinResultList, int RespinCount) : base(spinResultList, RespinCount)
        {
        }
        
        public List<JackpotWin> JackpotWinList { get; private set; }

        /// <summary>
        /// 解析jackpot信息
        /// </summary>
        /// <param name="data"></param>
        private List<JackpotWin> ParseJackpotList(JsonData data)
        {
            // Returns an empty list when jackpot_list is absent. The key test goes through the
            // IDictionary view of the JsonData.
            List<JackpotWin> jpList = new List<JackpotWin>();
            if (((IDictionary)data).Contains("jackpot_list"))
            {
                var listObj = data["jackpot_list"];
                for (int i = 0; i < listObj.Count; i++)
                {
                    var jpObj = listObj[i];
                    var jpInfo = new JackpotWin(jpObj);
                    jpList.Add(jpInfo);
                }    
            }

            return jpList;
        }
    }
}
