/*
 * A SpinResultList holds a series of respin results parsed from "spin_list". Each result is
 * created through reflection with the SpinResult type from SlotsClasses. Level data in "exp_info"
 * goes only to the first result, while coins and the jackpot list are read once for the whole
 * list. Results are looked up by how many respins remain, counting from the end.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace TalviVan
{
    public class SpinResultList
    {
        public List<SpinResult> resultList;

        public SpinResultList(JsonData data)
        {
            resultList = new List<SpinResult>();
            JsonData spinList = JsonUtil.GetJsonData(data, "spin_list");
            RespinCount = JsonUtil.GetInt(data, "respin_count", 0);

            Type spinResultType = SlotsClasses.GetDefault().GetSpinResult();
            for (int i = 0; i < spinList.Count; i++)
            {
                resultList.Add((SpinResult)Activator.CreateInstance(spinResultType, spinList[i]));
                if (i == 0)
                {
                    // Only the first result receives the list-level "exp_info", through
                    // UpdateLevelCoins.
                    resultList[i].UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                }
            }
            coins = JsonUtil.GetLong(data, "coins", 0);
            jackpotWinList = ParseJackpotList(data);
        }

        /// <summary>
        /// This constructor builds a list by hand: coins stays 0 and the jackpot list starts empty.
        /// </summary>
        public SpinResultList(List<SpinResult> spinResultList , int RespinCount)
        {
            resultList = spinResultList;
            this.RespinCount = RespinCount;
            jackpotWinList = new List<JackpotWin>();
        }

        public int RespinCount { get; private set; }
        public long coins { get; private set; }
        
        public List<JackpotWin> jackpotWinList { get; private set; }

        public SpinResult GetRespinResult(int respinCount)
        {
            if (respinCount == 0)
            {
                return null;
            }
            // The count is measured from the end of the list. With 5 results, respinCount 5 gives
            // index 0 and respinCount 1 gives index 4, while 0 returns null.
            int list_i = resultList.Count - respinCount;
            return resultList[list_i];
        }

        /// <summary>
        /// Unlike SpinResult, this always builds plain JackpotWin objects, not the type chosen by
        /// SlotsClasses.
        /// </summary>
        protected virtual List<JackpotWin> ParseJackpotList(JsonData data)
        {
            List<JackpotWin> jackpotWinList = new List<JackpotWin>();

            if (JsonUtil.Contains(data, "jackpot_list"))
            {
                var Jlist = JsonUtil.GetJsonData(data, "jackpot_list");
                for (int i = 0; i < Jlist.Count; i++)
                {
                    var jackpotData = Jlist[i];
                    JackpotWin jackpotWin = new JackpotWin(jackpotData);
                    jackpotWinList.Add(jackpotWin);
                }
            }
            return jackpotWinList;
        }
    }
}
