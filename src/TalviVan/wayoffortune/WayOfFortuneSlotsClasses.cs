/*
 * Supplies the types this theme runs with: its own rotation helper and both UI controllers. It
 * also reuses the GoldenRhino free-spin hit player, free-spin trigger and play-bar controller,
 * taken from the imported namespace.
 */
using System;
using TalviVan.goldenrhino;

namespace TalviVan.wayoffortune
{
    public class WayOfFortuneSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(WayOfFortuneRotationUnitHelper);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(GoldenRhinoFreeSpinHitPlayer);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(GoldenRhinoTriggerFreeSpin);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(WayOfFortuneFreeUILogicController);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(WayOfFortuneNormalUILogicController);
        }

        public override Type GetPlayBarUIController()
        {
            return typeof(GoldenRhinoPlayBarUIController);
        }
    }
}
