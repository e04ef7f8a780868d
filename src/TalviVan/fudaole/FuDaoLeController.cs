/*
 * Passes each non-null spin result through ReplaceItemsInCol(6, 17, 4) before the base handling.
 * After the base data update, it takes red_envelope_bonus_rewards out of the total wins, pushes
 * the new total to the session and recomputes the win ratio.
 */
using EvleRio;
using EvviRex;
using TalviVan;
using UnityEngine;

namespace TalviVan.fudaole
{
    public class FuDaoLeController : ThemeController
    {
        public FuDaoLeController()
        {

        }
        protected override void OnSpinResult(SpinResult spinResult)
        {
            if (spinResult == null)
            {
                return;
            }
            spinResult.ReplaceItemsInCol(6, 17, 4);
            base.OnSpinResult(spinResult);
        }

        protected override void UpdateSpinResultData(SpinResult result)
        {
            // The base update runs before the null check, so it also receives a null result.
            base.UpdateSpinResultData(result);
            if (result == null)
            {
                return;
            }
            FuDaoLeSpinResult fuDaoLeSpinResult = (FuDaoLeSpinResult)result;
            if (fuDaoLeSpinResult.red_envelope_bonus_rewards != 0)
            {
                // Example: total 5000 and bonus 1200 give 3800, and with TotalBets 1000 the ratio
                // is 3.8.
                result.SetTotalWins(result.TotalWins - fuDaoLeSpinResult.red_envelope_bonus_rewards);
                ThemeSession.Instance.UpdateTotalWins(result.TotalWins);
                result.SetWinRaion((float)result.TotalWins / (float)ThemeSession.Instance.TotalBets);
            }
        }
    }
}
