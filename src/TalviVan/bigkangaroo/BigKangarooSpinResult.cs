/*
 * Adds the theme's "wild_wins" amount to the base spin result and sends it back as the extra data.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using TalviVan;

namespace TalviVan.bigkangaroo{
    public class BigKangarooSpinResult : SpinResult
    {
        public BigKangarooSpinResult(JsonData data) : base(data)
        {
            RepeatWins = JsonUtil.GetLong(data, "wild_wins");
            // A free-spin award from the server becomes one choose-free-spin step: ChooseFreeSpin
            // goes up by one and FreeSpinCount is reset to 0, so an award of 8 turns into a single
            // choice.
            if (FreeSpinCount > 0)
            {
                ChooseFreeSpin++;
                FreeSpinCount = 0; 
            }
        }

        public BigKangarooSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines,
            int totalWins, int freeSpinCount, int chooseFreeSpin) : base(itemList, hitLines, totalWins, freeSpinCount,
            chooseFreeSpin)
        {
        }

        private long RepeatWins { get; set; }

        public override JsonData GetExtraData()
        {
            JsonData json = new JsonData();
            json["wild_wins"] = RepeatWins;
            Debug.Log("获取额外数据：" + JsonMapper.ToJson(json));
            return json;
        }
    }
}
