/*
 * Forms the table the framework reads for this theme's types. The UI controllers, spin-result
 * parsing and play-bar override in this folder are wired in through the types returned here.
 */
using UnityEngine;

namespace TalviVan.fortune88
{
    /// <summary>
    /// This maps each slot role to the Fortune 88 types and uses the shared AnyScatterRotationUnitHelper as
    /// it is.
    /// </summary>
    public class Fortune88SlotsClasses : SlotsClasses
    {
        public override System.Type GetRotationUnitHelper()
        {
            return typeof(AnyScatterRotationUnitHelper);
        }

        public override System.Type GetFreeUILogicController()
        {
            return typeof(Fortune88FreeUILogicController);
        }

        public override System.Type GetNormalUILogicController()
        {
            return typeof(Fortune88NormalUILogicController);
        }

        /// <summary>
        /// Spin JSON is parsed into Fortune88SpinResult, which both UI controllers cast results to
        /// for the wild multiplier.
        /// </summary>
        public override System.Type GetSpinResult()
        {
            return typeof(Fortune88SpinResult);
        }

        /// <summary>
        /// Fortune88DiceController attaches whatever type the default table returns for this role
        /// to its rebuilt choose-free-spin panel.
        /// </summary>
        public override System.Type GetTriggerFreeSpin()
        {
            return typeof(Fortune88TriggerFreeSpin);
        }

        public override System.Type GetPlayBarUIController()
        {
            return typeof(Fortune88PlayBarUIController);
        }

    }
}
