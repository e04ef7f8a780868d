/*
 * Parses the FuDaoLe spin payload on top of the base result: envelope and mystery positions go
 * into Position-keyed maps, jackpot features into an int list, and two counts and a reward into
 * properties. ReplaceItemList then rewrites the base item grid so mystery positions hold their
 * revealed symbols and scatters in the last column become wilds. The list-based constructor sets
 * all extras to empty or zero. The third constructor leaves them unset, so its maps and list stay
 * null.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace TalviVan.fudaole
{
    public class FuDaoLeSpinResult : SpinResult
    {
        /// <summary>
        /// Each server entry is [column, row, symbol], so [2,1,9] gives Position(2,1) mapped to 9.
        /// An empty entry is skipped, and the same position twice throws on Add.
        /// </summary>
        public FuDaoLeSpinResult(JsonData data) : base(data)
        {
            envelope_features = new Dictionary<Position, int>();
            mystery_reveals = new Dictionary<Position, int>();
            jackpot_features = new List<int>();
            if (data.ContainsKey("envelope_feature"))
            {
                JsonData jsonData = data["envelope_feature"];
                for (int i = 0; i < jsonData.Count; i++)
                {
                    var jsonArray = JsonUtil.TransformJArrayToIntArray(jsonData[i]);
                    if (jsonArray.Length > 0)
                    {
                        // A non-empty entry with fewer than three ints throws here.
                        envelope_features.Add(new Position(jsonArray[0], jsonArray[1]), jsonArray[2]);

                        UnityEngine.Debug.Log("元宝item消息：column：" + jsonArray[0] + " row" + jsonArray[1] + "item" +
                                              jsonArray[2]);
                    }
                }
            }

            if (data.ContainsKey("mystery_reveal"))
            {
                JsonData jsonData = data["mystery_reveal"];
                for (int i = 0; i < jsonData.Count; i++)
                {
                    var jsonArray = JsonUtil.TransformJArrayToIntArray(jsonData[i]);
                    UnityEngine.Debug.Log("jsonArray的长度：" + jsonArray.Length);
                    if (jsonArray.Length > 0)
                    {
                        // Uses the same [column, row, symbol] layout as envelopes; a repeated
                        // position throws on Add.
                        mystery_reveals.Add(new Position(jsonArray[0], jsonArray[1]), jsonArray[2]);
                    }
                }
            }

            if (data.ContainsKey("jackpot_feature"))
            {
                JsonData jsonData = data["jackpot_feature"];
                for (int i = 0; i < jsonData.Count; i++)
                {
                    // Each element is turned into a string and parsed, so a non-integer element
                    // throws FormatException.
                    jackpot_features.Add(int.Parse(jsonData[i].ToString()));
                }
            }

            red_envelope_count = JsonUtil.GetInt(data, "red_envelope_count");
            mystery_reveal_count = JsonUtil.GetInt(data, "mystery_reveal_count");
            red_envelope_bonus_rewards = JsonUtil.GetLong(data, "red_envelope_bonus_rewards");
            // Runs last because it needs mystery_reveals filled and the item grid built by the
            // base constructor.
            ReplaceItemList();
        }

        public FuDaoLeSpinResult(List<List<Item>> itemList) : base(itemList)
        {
            envelope_features = new Dictionary<Position, int>();
            mystery_reveals = new Dictionary<Position, int>();
            jackpot_features = new List<int>();
            red_envelope_bonus_rewards = 0;
            red_envelope_count = 0;
            mystery_reveal_count = 0;
        }

        public FuDaoLeSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins,
            int freeSpinCount, int chooseFreeSpin)
            : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
        }

        // 元宝位置
        public Dictionary<Position, int> envelope_features { get; private set; }

        // 福神位置
        public Dictionary<Position, int> mystery_reveals { get; private set; }

        //火焰位置
        public List<int> jackpot_features { get; private set; }

        //元宝jackpot奖励
        public long red_envelope_bonus_rewards { get; private set; }

        //元宝个数
        public int red_envelope_count { get; private set; }

        //福神个数
        public int mystery_reveal_count { get; private set; }


        //替换列表中的item
        public void ReplaceItemList()
        {
            // ItemList is indexed [column][row]; mystery_reveals {(1,2): 9} turns ItemList[1][2]
            // into a new Item of symbol 9.
            foreach (var position in mystery_reveals.Keys)
            {
                 var symbol = SlotsResourcesLoader.GetSymbol(mystery_reveals[position]);
                 var item = new Item(symbol);
                ItemList[position.Column][position.Row] = item;
            }

            int scatterId = 6;
            int wildId = 17;
            // Runs after the mystery replacement, so a mystery that reveals a scatter in the last
            // column also becomes a wild there.
            for (int i = 0; i < ItemList[ItemList.Count - 1].Count; i++)
            {
              
                if (ItemList[ItemList.Count-1][i].symbol.ItemID == scatterId)
                {
                    var symbol = SlotsResourcesLoader.GetSymbol(wildId);
                    var item = new Item(symbol);
                    ItemList[ItemList.Count - 1][i] = item;
                }
            }
        }
    }
}
