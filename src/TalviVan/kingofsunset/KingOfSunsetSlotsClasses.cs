/*
 * Tells the slot framework which King of Sunset type fills each role by returning Type objects
 * from overrides of SlotsClasses. Roles not overridden here keep whatever SlotsClasses returns.
 */
using System;
namespace TalviVan.kingofsunset
{
    public class KingOfSunsetSlotsClasses : SlotsClasses
    {
        public override Type GetTriggerFreeSpin()
        {
            // KingOfSunsetTriggerFreeSpin shows the free spin count and a start button that
            // switches to the free scene.
            return typeof(KingOfSunsetTriggerFreeSpin);
        }

        public override Type GetRotationUnitHelper()
        {
            // KingOfSunsetRotationUnitHelper treats item IDs 0 and 1 as scatters.
            return typeof(KingOfSunsetRotationUnitHelper);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(KingOfSunsetNormalUILogicController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(KingOfSunsetFreeUILogicController);
        }

        public override Type GetSpinResult()
        {
            return typeof(KingOfSunsetSpinResult);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(KingOfSunsetFreeSpinHitPlayer);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(KingOfSunsetRotationUnit);
        }

        public override Type GetLineAnimationPlayer()
        {
            return typeof(KingOfSunsetLineAnimationPlayer);
        }

        public override Type GetAnimationChain()
        {
            return typeof(KingOfSunsetAnimationChain);
        }
    }
}
