/*
 * Builds the list of theme spin results from one server response. Each "spin_list" entry becomes a
 * BeyondOasisSpinResult, and each one gets the same "jackpot_info". The first spin also gets level
 * data from "exp_info". Jackpot wins, parsed once from "jackpot_list", are attached only to the
 * last spin; the others get empty lists.
 */
namespace TalviVan.beyondoasis
{
    using System;
    using System.Collections.Generic;
    using LitJson;
    using UnityEngine;

    public class BeyondOasisSpinResultList : SpinResultList
    {
        public BeyondOasisSpinResultList(JsonData data) : base(data)
        {
            this.resultList = new List<SpinResult>();
            JsonData data2 = data["spin_list"];
            // Parsed before the loop so the last spin can receive it.
            this.JackpotWinList = this.ParseJackpotList(data);
            for (int i = 0; i < data2.Count; i++)
            {
                BeyondOasisSpinResult item = new BeyondOasisSpinResult(data2[i], this.RespinCount);
                // Replaces the list the spin built for itself, so only the last spin ends up
                // carrying wins.
                item.JackpotWinList = new List<JackpotWin>();
                if (i == 0)
                {
                    item.UpdateLevelCoins(JsonUtil.GetJsonData(data, "exp_info"));
                }
                item.JackpotInfo = JsonUtil.GetJsonData(data, "jackpot_info");
                if (i == (data2.Count - 1))
                {
                    Debug.Log("获取jackpot:" + this.JackpotWinList.Count);
                    item.JackpotWinList = this.JackpotWinList;
                }
                this.resultList.Add(item);
            }
        }

        public BeyondOasisSpinResultList(List<SpinResult> spinResultList, int RespinCount) : base(spinResultList, RespinCount)
        {
        }

        public List<JackpotWin> JackpotWinList { get; private set; }

        private List<JackpotWin> ParseJackpotList(JsonData data)
        {
            List<JackpotWin> list = new List<JackpotWin>();
            // A response without "jackpot_list" yields an empty list rather than null.
            if (((System.Collections.IDictionary)data).Contains("jackpot_list"))
            {
                JsonData data2 = data["jackpot_list"];
                for (int j = 0; j < data2.Count; j++)
                {
                    JsonData data3 = data2[j];
                    JackpotWin item = new JackpotWin(data3);
                    list.Add(item);
                }
                Debug.Log("jackpot win count:" + list.Count);
            }
            return list;
        }
    }
}
