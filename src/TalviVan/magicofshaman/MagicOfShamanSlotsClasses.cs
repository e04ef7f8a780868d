using System;

namespace TalviVan.magicofshaman
{
    /// <summary>
    /// Type registry for MagicOfShaman. It uses the shared AnyScatterRotationUnitHelper, and its lines are
    /// all-line.
    /// </summary>
    public class MagicOfShamanSlotsClasses : SlotsClasses
    {
        public override Type GetTriggerFreeSpin(){
            return typeof(MagicOfShamanTriggerFreeSpin);
        }
        public override Type GetRotationUnitHelper(){
            return typeof(AnyScatterRotationUnitHelper);
        }
        public override bool IsAllLine(){
            return true;
        }
    }

}
