/*
 * Supplies the BigKangaroo theme's implementation types to the shared slot framework by overriding
 * the SlotsClasses getters for the controller, free and normal UI logic, spin result, free-spin
 * trigger, rotation helper, free-spin hit player, special feature player and play bar. Each getter
 * returns a System.Type rather than an instance.
 */
using System;
using TalviVan;

namespace TalviVan.bigkangaroo{
    public class BigKangarooSlotsClasses : SlotsClasses
    {
        public override Type GetThemeController()
        {
            return typeof(BigKangarooController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(BigKangarooFreeUILogicController);
        }
        public override Type GetNormalUILogicController()
        {
            return typeof(BigKangarooNormalUILogicController);
        }

        public override Type GetSpinResult()
        {
            return typeof(BigKangarooSpinResult);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(BigKangarooTriggerFreeSpin);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(BigKangarooRotationUnitHelper);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(BigKangarooFreeSpinHitPlayer);
        }

        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(BigKangarooSpecialFeaturePlayer);
        }

        public override Type GetPlayBarUIController()
        {
            return typeof(BigKangarooPlayBarUIController);
        }
    }
}
