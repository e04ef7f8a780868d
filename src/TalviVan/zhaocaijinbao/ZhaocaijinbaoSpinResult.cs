/*
 * Theme spin result that adds a multiplier map and a gem list to the base result. During free
 * spins it also remaps some symbols in the item grid. The JSON constructor reads "item_multiplier"
 * as pairs and reads "gems" only if present. The full constructor takes both collections directly.
 * The remapping uses FreeSpinItemList, which edits the grid in place.
 */
using System;
using System.Collections.Generic;
using LitJson;
using TalviVan;
namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoSpinResult : SpinResult
    {
        /// <summary>
        /// The key is a position index into column 0's symbol list, as the rotation unit uses it.
        /// The value is the multiplier that appears in the badge sprite name.
        /// </summary>
        public Dictionary<int, int> multiplierlist = new Dictionary<int, int>();
        /// <summary>
        /// Gem colour codes, in the order they are revealed in the jackpot envelopes.
        /// </summary>
        public List<int> gemslist = new List<int>();



        public ZhaocaijinbaoSpinResult(List<List<Item>> itemList) : base(itemList)
        {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                itemList = FreeSpinItemList(ItemList);
            }
        }

        public ZhaocaijinbaoSpinResult(JsonData data) : base(data)
        {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                ItemList = FreeSpinItemList(ItemList);
            }
            //获取倍数
            multiplierlist = new Dictionary<int, int>();
            // Each entry must be a two-element array holding a position and a multiplier. This
            // field is read without a check, while "gems" is optional. A repeated position makes
            // Dictionary.Add throw.
            JsonData mul = data["item_multiplier"];
            for (int i = 0; i < mul.Count; i++)
            {
                JsonData b = mul[i];
                multiplierlist.Add((int)b[0], (int)b[1]);
            }
            //获取钻石
            gemslist = new List<int>();
            // Without "gems" the list stays empty.
            if (JsonUtil.Contains(data, "gems"))
            {
                JsonData gemslist2 = data["gems"];
                for (int i = 0; i < gemslist2.Count; i++)
                {
                    gemslist.Add((int)gemslist2[i]);
                }
            }
        }

        /// <summary>
        /// The passed collections are stored by reference, not copied.
        /// </summary>
        public ZhaocaijinbaoSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, int totalWins, int freeSpinCount, int chooseFreeSpin, Dictionary<int, int> multiplierList, List<int> gemsList) : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
            multiplierlist = multiplierList;
            gemslist = gemsList;
            if (ThemeSession.Instance.IsFreeSpin())
            {
                itemList = FreeSpinItemList(ItemList);
            }
        }

        /// <summary>
        /// Item ids 2, 3, 4 and 5 are swapped for symbols 11, 12, 13 and 14 from
        /// SlotsResourcesLoader, and other ids are kept. Because list is the same object as the
        /// argument, the caller's grid is changed and that same list is returned.
        /// </summary>
        private List<List<Item>> FreeSpinItemList(List<List<Item>> itemList)
        {
            List<List<Item>> list = itemList;
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < list[i].Count; j++)
                {
                    Symbol s = null;
                    switch (list[i][j].symbol.ItemID)
                    {
                        case 2:
                            s = SlotsResourcesLoader.GetSymbol(11);
                            break;
                        case 3:
                            s = SlotsResourcesLoader.GetSymbol(12);
                            break;
                        case 4:
                            s = SlotsResourcesLoader.GetSymbol(13);
                            break;
                        case 5:
                            s = SlotsResourcesLoader.GetSymbol(14);
                            break;
                        default:
                            break;
                    }
                    if (s != null)
                    {
                        list[i][j] = new Item(s);
                    }

                }
            }
            return list;
        }
    }
}
