using System;
using TalviVan;
using TalviVan.buffalocharge;

namespace TalviVan.cleoqueen{
    /// <summary>
    /// Uses the shared RotationUnitHelper02 and its own trigger; everything else uses the base
    /// defaults.
    /// </summary>
    public class CleoQueenSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(RotationUnitHelper02);
        }
        public override Type GetTriggerFreeSpin()
        {
            return typeof(CleoQueenTriggerFreeSpin);
        }
    }
}
