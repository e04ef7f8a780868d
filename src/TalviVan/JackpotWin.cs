/*
 * Holds a jackpot result: its type, its coin amount and, when present, the winning line and a map
 * of hit symbol positions. Init parses these from JSON and is virtual, so subclasses can override
 * the parsing. The name helpers build animation and font names from the lowercased type.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TalviVan
{
    public class JackpotWin
    {
        public JackpotType jackpotType;
        public long coins;

        public HitLine jackPotHitLine
        {
            get;
            protected set;
        }
        public Dictionary<int, Position> jackPotHitItemsPos;

        public JackpotWin(JsonData jackpotData)
        {
            Init(jackpotData);
        }

        public JackpotWin(JackpotType jackpotType, long coins)
        {
            this.jackpotType = jackpotType;
            this.coins = coins;
        }

        protected virtual void Init(JsonData jackpotData)
        {
            try
            {
                // The type string is uppercased before Enum.Parse. A missing or unknown type
                // throws, the catch logs it, and coins and hit data are then left unread.
                string jackpotTypeStr = JsonUtil.GetString(jackpotData, "jackpot_type", string.Empty);
                jackpotType = (JackpotType)System.Enum.Parse(typeof(JackpotType), jackpotTypeStr.ToUpper());
                coins = JsonUtil.GetLong(jackpotData, "jackpot_coins", 0);

                if (JsonUtil.Contains(jackpotData, "hit_line"))
                {
                    JsonData hitLineData = jackpotData["hit_line"];
                    // Only the first three elements are read. Rewards 0 and multiplier 1 make this
                    // line's GetWinCoins 0, so it carries positions and priority but no win.
                    jackPotHitLine = new HitLine((int)hitLineData[0], (int)hitLineData[1], (int)hitLineData[2], 0, 1);
                }

                if (JsonUtil.Contains(jackpotData, "hit_items"))
                {
                    jackPotHitItemsPos = GetSymbolPositions(jackpotData["hit_items"]);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public string GetVipTitleAnimationName()
        {
            // An enum value named GRAND would give grandVipTitle.
            return jackpotType.ToString().ToLower() + "VipTitle";
        }

        public string GetVipBarAnimationName()
        {
            return jackpotType.ToString().ToLower() + "VipFrame";
        }

        public string GetVipFontName()
        {
            return jackpotType.ToString().ToLower() + "_zi";
        }

        protected Dictionary<int, Position> GetSymbolPositions(JsonData hitItems)
        {
            Dictionary<int, Position> ret = new Dictionary<int, Position>();
            for (int i = 0; i < hitItems.Count; i++)
            {
                JsonData hitItemPosData = hitItems[i];
                // Each entry's third element is the key for a Position built from its first two
                // elements. A repeated key makes Dictionary.Add throw, which the catch in Init
                // logs, and jackPotHitItemsPos is then left unset.
                ret.Add((int)hitItemPosData[2], new Position((int)hitItemPosData[0], (int)hitItemPosData[1]));
            }

            return ret;
        }
    }
}
