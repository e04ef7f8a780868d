/*
 * Maps each slot-framework role to the fast-cash theme's type and builds that theme's jackpot info
 * from JSON. Several of these types cast to one another, so the entries must stay consistent.
 */
using System;
using LitJson;

namespace TalviVan.shedevil_fast
{
    public class SheDevil_FastSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(SheDevilFastRotationUnitHelper);
        }

        public override Type GetThemeController()
        {
            return typeof(SheDevilFastController);
        }

        /// <summary>
        /// SheDevilFastController, SheDevilFastCashRotationUnit and SheDevilFastcastWinPlayer all
        /// cast the spin result to this type.
        /// </summary>
        public override Type GetSpinResult()
        {
            return typeof(SheDevilFastSpinResult);
        }

        public override Type GetSpinResultList()
        {
            return typeof(SheDevilFastSpinResultList);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(SheDevilFastNormalUILogicController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(SheDevilFastFreeUILogicController);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(SheDevilFastRotationUnit);
        }

        public override Type GetClassicRotationController()
        {
            return typeof(SheDevilFastRotationController);
        }

        /// <summary>
        /// This player looks up SheDevilFastCashRotationUnit in the scene to find the cash symbol
        /// it animates.
        /// </summary>
        public override Type GetFastcashFeaturePlayer()
        {
            return typeof(SheDevilFastcastWinPlayer);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(SheDevilFastFreeSpinHitPlayer);
        }

        /// <summary>
        /// SheDevilFastBottomBarUIController finds this type in the scene, and
        /// SheDevilFastcastWinPlayer casts JackPotUIController.GetInstance() to it to reset a won
        /// jackpot.
        /// </summary>
        public override Type GetJackpotUIController()
        {
            return typeof(SheDevilFastJackpotUIController);
        }

        /// <summary>
        /// SheDevilFastBottomBarUIController reads the bet limit from the jackpot UI controller's
        /// FastCashJackpotInfo.
        /// </summary>
        public override IJackpotInfo BuildJackpotInfo(JsonData jsonData)
        {
            return new FastCashJackpotInfo(jsonData);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(SheDevilFastTriggerFreeSpin);
        }

        public override Type GetFreeStatementFreeSpin()
        {
            return typeof(SheDevilFastStatementFreeSpin);
        }

        /// <summary>
        /// This bottom bar plays the jackpot-change effect when the bet crosses the jackpot bet
        /// limit.
        /// </summary>
        public override Type GetBottomBarUIController()
        {
            return typeof(SheDevilFastBottomBarUIController);
        }

        public override Type GetRespinHitPlayer()
        {
            return typeof(SheDevilFastRespinHitPlayer);
        }

        public override Type GetRespinSettlementPlayer()
        {
            return typeof(SheDevilFastRespinSettlementPlayer);
        }

        public override Type GetPlayBarUIController()
        {
            return typeof(SheDevilFastPlayBarUIController);
        }
    }
}
