/*
 * Extends the theme's spin-result handling for the hold-and-respin bonus. On the last respin, it
 * books the other-win payout minus the jackpot amounts as bonus coins. It also tells the rotation
 * which columns or cells stay fixed between respins. Bonus symbols here are IDs 2, 11, 14 and 23,
 * and a column is held only when every item in it is one of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using EvleRio;

namespace TalviVan.moreheart
{
    public class MoreHeartController : ThemeController
    {
        protected override void UpdateSpinResultData(SpinResult result)
        {
            base.UpdateSpinResultData(result);
            MoreHeartSpinResult moreHeartSpinResult = (MoreHeartSpinResult)result;
            Debug.Log("other_win -*" + ThemeSession.Instance.TotalWins);
            if (ThemeSession.Instance.IsLastRespin())
            {
                if(!ServerHelper.IsProduction())
                {
                    EvleRio.UserData.user.AddCoins(moreHeartSpinResult.OtherWin);
                }
                // Each jackpot's coins are subtracted from OtherWin before it is added. For
                // example, OtherWin 5000 with jackpots of 1000 and 500 adds 3500. Jackpot coins
                // are added separately when the jackpot popup is collected.
                long other_win = moreHeartSpinResult.OtherWin;
                foreach (var jackpot in moreHeartSpinResult.JackpotWinList)
                {
                    other_win -= jackpot.coins;
                }
                ThemeSession.Instance.AddBonusCoins(other_win);

            }

            Debug.Log("other_win -" + ThemeSession.Instance.TotalWins);

        }

        /// <summary>
        /// Returns rotation group indices to hold while respins remain or on the last respin. A
        /// column whose item list is empty still counts as fixed, because isfixed starts true.
        /// </summary>
        protected override HashSet<int> GetFixedRotationGroups(SpinResult result)
        {
            List<int> ids = new List<int> { 2, 11, 14, 23 };
            HashSet<int> fixedColumns = new HashSet<int>();



            if (ThemeSession.Instance.HasReSpinLeft() || ThemeSession.Instance.IsLastRespin())
            {
                for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
                {
                    bool isfixed = true;
                    foreach(Item it in result.GetItemList(i))
                    {
                        if (!ids.Contains(it.symbol.ItemID))
                        {
                            isfixed = false;
                        }
                    }
                    Debug.Log("column" + i + "IsFixed :  " + isfixed);
                    if (isfixed)
                    {
                        int col = i;
                        // In free spins, column 0 stays group 0, column 2 becomes 1, column 4
                        // becomes 2, and columns 1 and 3 are dropped. For example, a column 4 made
                        // entirely of bonus symbols adds group 2.
                        if (ThemeSession.Instance.IsFreeSpin())
                        {
                            if (i == 1 || i == 3)
                            {
                                continue;
                            }
                            else if (i == 2)
                            {
                                col = 1;
                            }
                            else if (i == 4)
                            {
                                col = 2;
                            }
                        }
                        fixedColumns.Add(col);
                    }
                }
            }

            return fixedColumns;
        }

        /// <summary>
        /// Outside free spins, while ReSpinCount is above 0, each Bonus_Feature position becomes a
        /// fixed unit, so cells are held one by one rather than by column. In every other case the
        /// base decides.
        /// </summary>
        protected override List<int> GetFixedUnitId(SpinResult result)
        {
            if (!ThemeSession.Instance.IsFreeSpin() && ThemeSession.Instance.ReSpinCount > 0)
            {
                List<Position> bonusIndexs = new List<Position>();
                MoreHeartSpinResult moreHeartSpinResult = (MoreHeartSpinResult)result;
                var features = moreHeartSpinResult.Bonus_Feature;
                foreach (var feature in features)
                {
                    var col = feature.position.Column;
                    var row = feature.position.Row;

                    var type = feature.type;

                    var pos = new Position(col, row);
                    bonusIndexs.Add(pos);
                }
                return PositionToUnitID(bonusIndexs);
            }

            return base.GetFixedUnitId(result);
        }
    }
}
