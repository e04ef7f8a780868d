/*
 * Holds one PeachTreasures spin outcome: the base SpinResult, a list of fire values read from the
 * server JSON, and three jackpot lists that start empty.
 */
using LitJson;
using System;
using System.Collections.Generic;

namespace TalviVan.peachtreasures
{
    public class PeachTreasuresSpinResult : SpinResult
    {
        /// <summary>
        /// Only the JSON constructor fills this list; the other two constructors leave it empty.
        /// </summary>
        public List<int> fireList = new List<int>();
        public List<Int32[]> jackpotLine=new List<int[]>();
        public List<string> jackpotName = new List<string>();
        public List<int> jackpotCoin = new List<int>();
        public PeachTreasuresSpinResult(List<List<Item>> itemList) : base(itemList)
        {
            fireList = new List<int>();
        }
        public PeachTreasuresSpinResult(JsonData data):base(data)
        {
            fireList = new List<int>();
            // Each element of the "fire" array is cast to int and kept in order, so [3, 7] gives
            // fireList 3 then 7.
            JsonData fire = data["fire"];
            for (int i = 0; i < fire.Count; i++)
            {
                fireList.Add((int)fire[i]);
            }
        }
        public PeachTreasuresSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins, int freeSpinCount,int chooseFreeSpin)
            : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
        }
    }
}
