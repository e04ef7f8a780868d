using System;
using TalviVan;
using TalviVan.buffalocharge;

namespace TalviVan.cleoqueen{
    /// <summary>
    /// Uses the shared AnyScatterRotationUnitHelper and its own trigger; everything else uses the base
    /// defaults.
    /// </summary>
    public class CleoQueenSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(AnyScatterRotationUnitHelper);
        }
        public override Type GetTriggerFreeSpin()
        {
            return typeof(CleoQueenTriggerFreeSpin);
        }
    }
}
