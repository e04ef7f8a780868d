/*
 * Spin result for this theme that adds fire positions, an optional Fast Cash win and attached Fast
 * Cash info to the base result. The JSON constructor parses "fire_position" as [row, column] pairs
 * and swaps each fire cell's symbol for the one six IDs higher. It builds a FastMoney when
 * "fast_cash" is present. The Fast Cash info is not parsed here; the spin result list attaches it
 * to its last result through SetFastCashInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 连线结果
    /// </summary>
    public class SheDevilFastSpinResult : SpinResult
    {
        public SheDevilFastSpinResult(LitJson.JsonData data)
        : base(data)
        {
            // Fire_position must be set before SpinReplaceFG runs, because that method reads it.
            Fire_position = GetFirePosition(data["fire_position"]);
            ItemList = SpinReplaceFG(this.ItemList);
            if (JsonUtil.Contains(data, "fast_cash"))
            {
                _IsHitFastMoney = true;
                fastMoney = new FastMoney(data["fast_cash"]);
            }
        }

        public SheDevilFastSpinResult(
                List<List<Item>> itemList
        ) : base(itemList)
        {
            // A result built from items alone has no fire and no Fast Cash win, so code that walks
            // Fire_position gets an empty list.
            this.Fire_position = new List<List<int>>();
            _IsHitFastMoney = false;
        }

        /// <summary>
        /// This overload sets none of this class's fields, so Fire_position and fastMoney stay
        /// null.
        /// </summary>
        public SheDevilFastSpinResult(
                List<List<Item>> itemList,
                List<IHitLine> hitLines,
                long totalWins,
                int freeSpinCount,
                int chooseFreeSpin)
                : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
        {
        }
        public List<List<int>> Fire_position { get; private set; }

        public FastMoney fastMoney { get; private set; }

        private LitJson.JsonData fast_cash_info;

        /// <summary>
        /// True only when the JSON constructor found a "fast_cash" key.
        /// </summary>
        bool _IsHitFastMoney;

        public bool IsHitFastMontey()
        {
            return _IsHitFastMoney;
        }

        internal void SetFastCashInfo(LitJson.JsonData fast_cash)
        {
            fast_cash_info = fast_cash;
        }

        public LitJson.JsonData GetFastCashInfo()
        {
            return fast_cash_info;
        }

        /// <summary>
        /// Returns an empty list for null input. Each entry's first two elements are parsed to ints
        /// through their string form, so [2, 4] becomes row 2, column 4.
        /// </summary>
        List<List<int>> GetFirePosition(LitJson.JsonData fireposition)
        {
            List<List<int>> Fire_positions = new List<List<int>>();
            if (fireposition == null)
            {
                return Fire_positions;
            }
            
            for (int pos = 0; pos < fireposition.Count; pos++)
            {
                LitJson.JsonData data = fireposition[pos];
                List<int> temp = new List<int> {
                    int.Parse(data[0].ToString()),
                    int.Parse(data[1].ToString()),
                };
                Fire_positions.Add(temp);
            }

            return Fire_positions;
        }
        List<List<Item>> SpinReplaceFG(List<List<Item>> itemList)
        {

            if (this.Fire_position.Count == 0)
            {
                return itemList;
            }
            // item refers to the list passed in, so that list is modified in place rather than
            // copied.
            List<List<Item>> item = itemList;
            foreach (List<int> pos in this.Fire_position)
            {
                int row = pos[0];
                int col = pos[1];
                // The item list is indexed [column][row]. Example: symbol 5 at a fire cell becomes
                // symbol 11, one of the IDs 11 to 16 that the hit player and the helper look for.
                var symbol = SlotsResourcesLoader.GetSymbol(item[col][row].symbol.ItemID + 6);
                item[col][row] = new Item(symbol);
            }
            return item;

        }

    }
}
