/*
 * Hooks the theme into the base spin controller. It credits the respin payout on the last respin
 * and reports which cells hold bonus symbols 2 and 14 during respins as flat indices. After each
 * grid or classic result reset, it redraws the lightning frames through BeyondOasis.instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisController : ThemeController
    {
        private const int FIXED_ID_1 = 2;
        private const int FIXED_ID_2 = 14;

        /// <summary>
        /// On the last respin the result's OtherWin goes to the session's bonus coins; outside
        /// production builds it is also added to the user's coins directly.
        /// </summary>
        protected override void UpdateSpinResultData(SpinResult result)
        {
            base.UpdateSpinResultData(result);
            BeyondOasisSpinResult beyondOasisSpinResult = (BeyondOasisSpinResult)result;
            if (ThemeSession.Instance.IsLastRespin())
            {
                if (!ServerHelper.IsProduction())
                {
                    EvleRio.UserData.user.AddCoins(beyondOasisSpinResult.OtherWin);
                }
                ThemeSession.Instance.AddBonusCoins(beyondOasisSpinResult.OtherWin);
            }
        }

        /// <summary>
        /// Outside a respin or a respin trigger, no cells are fixed.
        /// </summary>
        protected override List<int> GetFixedUnitId(SpinResult result)
        {
            List<Position> positions = new List<Position>();
            if (ThemeSession.Instance.IsInRespin()
                || ThemeSession.Instance.IsHitRespin())
            {
                positions.AddRange(result.FindItemPositions(FIXED_ID_1));
                positions.AddRange(result.FindItemPositions(FIXED_ID_2));
                return GetFixedUnitId(positions);
            }
            return new List<int>();
        }
        /// <summary>
        /// Flattens row-major as Row * Columns + Column; with 5 columns, row 1 column 2 gives 7.
        /// </summary>
        protected List<int> GetFixedUnitId(List<Position> positions)
        {
            List<int> result = new List<int>();
            foreach (Position p in positions)
            {
                result.Add(p.Row * ThemeConfigPool.GetCurrentConfig().Columns + p.Column);
            }
            return result;
        }

        public override void ResetGridResult(SpinResult result)
        {
            base.ResetGridResult(result);
            Debug.Log("重置格子旋转结果");
            BeyondOasis.instance.DrawAllFixedElectrc();
        }

        public override void ResetClassicResult(SpinResult result)
        {
            base.ResetClassicResult(result);
            BeyondOasis.instance.DrawAllFixedElectrc();
        }

    }
}
