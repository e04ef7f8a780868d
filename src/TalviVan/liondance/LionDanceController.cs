/*
 * Theme controller that adjusts free spin state, respin payouts and which reel units stay fixed.
 * On Awake, saved free spin entries that have not started are folded into extra data, the same way
 * LionDanceSpinResult does for fresh results. During a respin, cells holding item ID 2 are turned
 * into unit ids so they stay fixed, and on the last respin the result's OtherWin is added as bonus
 * coins. The fixed electric effects are redrawn after classic or grid results are reset.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
/// <summary>
/// 主玩法的执行对象.
/// </summary>
namespace TalviVan.liondance
{
    public class LionDanceController : ThemeController
    {
        /// <summary>
        /// Item ID whose cells stay fixed during respins. The rotation units also treat ID 2 as the
        /// bonus symbol.
        /// </summary>
        private const int FIXED_ITEM_ID = 2;

        protected override void Awake()
        {
            base.Awake();
            ResetFreeSpin();
        }

        /// <summary>
        /// An entry counts as not started when FreeSpinCount equals FreeSpinLeft. For such an entry
        /// with a count above 1, wild_count is kept from the old extra data; with a count of
        /// exactly 1, only free_count is kept. In both cases the counts drop to 0, ChooseFreeSpin
        /// becomes 1 and the original count moves into free_count, so 8 of 8 left becomes count 0,
        /// left 0, free_count 8.
        /// </summary>
        private void ResetFreeSpin()
        {

            for (int i = 0; i < ThemeSession.Instance._FreeSpinInfo.FreeSpinList.Count; i++)
            {
                FreeSpin fSpin = ThemeSession.Instance._FreeSpinInfo.FreeSpinList[i];
                if (fSpin.FreeSpinCount == fSpin.FreeSpinLeft && fSpin.FreeSpinCount > 1)
                {
                    int tot_count = fSpin.FreeSpinCount;
                    int wild_count = JsonUtil.GetInt(fSpin.FreeSpinExtraData, "wild_count");
                    fSpin.FreeSpinCount = 0;
                    fSpin.ChooseFreeSpin = 1;
                    fSpin.FreeSpinLeft = 0;
                    JsonData dic = new JsonData();
                    dic["wild_count"] = wild_count;
                    dic["free_count"] = tot_count;
                    fSpin.FreeSpinExtraData = dic;

                }
                else if (fSpin.FreeSpinCount == fSpin.FreeSpinLeft && fSpin.FreeSpinCount == 1)
                {
                    int tot_count = fSpin.FreeSpinCount;
                    fSpin.FreeSpinCount = 0;
                    fSpin.ChooseFreeSpin = 1;
                    fSpin.FreeSpinLeft = 0;
                    JsonData dic = new JsonData();
                    dic["free_count"] = tot_count;
                    fSpin.FreeSpinExtraData = dic;
                }
                // The entry is stored back at index i because, if FreeSpin is a struct, edits to
                // the local copy would not otherwise reach the list.
                ThemeSession.Instance._FreeSpinInfo.FreeSpinList[i] = fSpin;
            }
        }

        protected override void UpdateSpinResultData(SpinResult result)
        {
            base.UpdateSpinResultData(result);
            LionDanceSpinResult spinResult = (LionDanceSpinResult)result;
            // OtherWin is credited only on the last respin. Outside production it is also added
            // straight to the user's coins.
            if (ThemeSession.Instance.IsLastRespin())
            {
                if (!ServerHelper.IsProduction())
                {
                    EvleRio.UserData.user.AddCoins(spinResult.OtherWin);
                }

                ThemeSession.Instance.AddBonusCoins(spinResult.OtherWin);
            }
        }

        /// <summary>
        /// No unit is fixed unless the game is in a respin or this spin hits one.
        /// </summary>
        protected override List<int> GetFixedUnitId(SpinResult result)
        {
            if (!ThemeSession.Instance.IsInRespin() && !ThemeSession.Instance.IsHitRespin())
            {
                return new List<int>();
            }

            List<Position> positions = result.FindItemPositions(FIXED_ITEM_ID);
            return GetUnitIdByPositions(positions);
        }

        private List<int> GetUnitIdByPositions(List<Position> positions)
        {
            List<int> unitIdList = new List<int>();
            foreach (var position in positions)
            {
                // Unit ids are row-major: with 5 columns, row 2 column 3 gives 2 * 5 + 3 = 13.
                unitIdList.Add(position.Row * ThemeConfigPool.GetCurrentConfig().Columns + position.Column);
            }
            return unitIdList;
        }


        public override void ResetClassicResult(SpinResult result)
        {
            base.ResetClassicResult(result);
            Debug.Log("重置格子旋转结果");
            // The electric effects are redrawn after the base reset so they match the reset
            // symbols.
            LionDance.instance.DrawAllFixedElectrc();
        }

        public override void ResetGridResult(SpinResult result)
        {
            base.ResetGridResult(result);
            LionDance.instance.DrawAllFixedElectrc();
        }
    }
}
