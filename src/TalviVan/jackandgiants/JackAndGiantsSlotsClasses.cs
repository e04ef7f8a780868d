/*
 * Tells the framework which class fills each role for this theme: reel helper, controllers, spin
 * result parsing, line animation and free-spin trigger.
 */
using System;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            // A shared helper, not one made for this theme.
            return typeof(AnyScatterRotationUnitHelper);
        }

        public override Type GetPlayBarUIController()
        {
            return typeof(JackAndGiantsPlayBarUIController);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(JackAndGiantsNormalUILogicController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(JackAndGiantsFreeUILogicController);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(JackAndGiantsRotationUnit);
        }

        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(JackAndGiantsSpecialFeaturePlayer);
        }

        public override Type GetSpinResult()
        {
            // Registering this type lets the theme's controllers cast each SpinResult to
            // JackAndGiantsSpinResult.
            return typeof(JackAndGiantsSpinResult);
        }

        public override Type GetSpinResultList()
        {
            // This list builds JackAndGiantsSpinResult items from spin_list.
            return typeof(JackAndGiantsSpinResultList);
        }
        public override Type GetLineAnimationPlayer()
        {
            return typeof(JackAndGiantsLineAnimationPlayer);
        }
        public override Type GetTriggerFreeSpin()
        {
            return typeof(JackAndGiantsTriggerFreeSpin);
        }
    }
}
