/*
 * Maps each slot-framework role to the SheDevil type that fills it. Several of these types cast to
 * one another, so the entries must stay consistent.
 */
using System;

namespace TalviVan.shedevil
{
    public class SheDevilSlotsClasses : SlotsClasses
    {

        /// <summary>
        /// SheDevilRotationUnitHelper casts results to SheDevilSpinResult, so it only works with
        /// the result type returned by GetSpinResult.
        /// </summary>
        public override Type GetRotationUnitHelper()
        {
            return typeof(SheDevilRotationUnitHelper);
        }

        public override Type GetThemeController()
        {
            return typeof(SheDevilController);
        }

        /// <summary>
        /// SheDevilRotationUnit and SheDevilRotationUnitHelper cast to this type.
        /// SheDevilSpinResultList also builds its entries as this type.
        /// </summary>
        public override Type GetSpinResult()
        {
            return typeof(SheDevilSpinResult);
        }

        public override Type GetSpinResultList()
        {
            return typeof(SheDevilSpinResultList);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(SheDevilNormalUILogicController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(SheDevilFreeUILogicController);
        }

        /// <summary>
        /// SheDevilRotationUnit reads Fire_position from each result to draw fire overlays on
        /// columns 0 and 4.
        /// </summary>
        public override Type GetClassicRotationUnit()
        {
            return typeof(SheDevilRotationUnit);
        }

        public override Type GetClassicRotationController()
        {
            return typeof(SheDevilRotationController);
        }

        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(SheDevilSpecialFeaturePlayer);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(SheDevilTriggerFreeSpin);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(SheDevilFreeSpinHitPlayer);
        }

        public override Type GetLineAnimationPlayer()
        {
            return typeof(SheDevilLineAnimationplayer);
        }

        public override Type GetRespinHitPlayer()
        {
            return typeof(SheDevilRespinHitPlayer);
        }

        /// <summary>
        /// SheDevilRespinSettlementPlayer casts PlayBarUIController.Instance to
        /// SheDevilPlayBarUIController to stop its background fire, so these two entries depend on
        /// each other.
        /// </summary>
        public override Type GetPlayBarUIController()
        {
            return typeof(SheDevilPlayBarUIController);
        }

        public override Type GetRespinSettlementPlayer()
        {
            return typeof(SheDevilRespinSettlementPlayer);
        }
    }
}
