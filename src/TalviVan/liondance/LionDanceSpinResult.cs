/*
 * Adds nothing to SpinResult. Each constructor passes its arguments through, with respinCount
 * going in the fourth slot, where LightningOfZeusSpinResult passes freeSpinCount.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.liondance
{
    /// <summary>
    /// 旋转结果类
    /// </summary>
    public class LionDanceSpinResult : SpinResult
    {
        public LionDanceSpinResult(JsonData data) : base(data)
        {
        }

        public LionDanceSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins, int respinCount,int chooseFreeSpin) : 
            base(itemList,hitLines,totalWins,respinCount,chooseFreeSpin)
        {
        }

        public LionDanceSpinResult(List<List<Item>> itemList) : base(itemList)
        {
        }
    }
}
