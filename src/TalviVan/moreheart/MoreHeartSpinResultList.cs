/*
 * Turns the server's spin_list into MoreHeartSpinResult objects. Jackpot wins are parsed once from
 * the top-level data and attached only to the last spin. The first spin also gets the exp_info for
 * level and coins, and every spin gets jackpot_info when it is present.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TalviVan.moreheart
{
    public class MoreHeartSpinResultList : SpinResultList
    {
        public MoreHeartSpinResultList(JsonData data):base(data)
        {
            resultList = new List<SpinResult>();
            JsonData spinList = data["spin_list"];
            JackpotWinList = ParseJackpotList(data);
            for (int i = 0; i < spinList.Count; i++)
            {
                MoreHeartSpinResult spinResult = new MoreHeartSpinResult(spinList[i]);
                // Every spin starts with an empty jackpot list, so the earlier spins report no
                // jackpot wins.
                spinResult.JackpotWinList = new List<JackpotWin>();
                if (i == 0)
                {
                    spinResult.UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                }
                JsonData jsonData2 = JsonUtil.GetJsonData(data, "jackpot_info");
                if (jsonData2 != null)
                {
                    spinResult.JackpotInfo = jsonData2;
                }
                // Only the final spin carries the jackpot wins, so they are handled once, after
                // the whole sequence.
                if (i == spinList.Count - 1)
                {
                    spinResult.JackpotWinList = JackpotWinList;
                }
                resultList.Add(spinResult);
            }
        }

        public MoreHeartSpinResultList(List<SpinResult> spinResultList, int RespinCount) : base(spinResultList, RespinCount)
        {

        }

        public List<JackpotWin> JackpotWinList { get; protected set; }
    }
}
