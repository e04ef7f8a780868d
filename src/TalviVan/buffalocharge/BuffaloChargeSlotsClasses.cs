using System;
using TalviVan;
namespace TalviVan.buffalocharge{

    /// <summary>
    /// Overrides only the trigger, the rotation helper, the special hit-line player, the
    /// animation chain and its free-spin panel; every other part uses the base defaults.
    /// </summary>
    public class BuffaloChargeSlotsClasses : SlotsClasses
    {
        public override Type GetTriggerFreeSpin()
        {
            return typeof(BuffaloChargeTriggerFreeSpin);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(AnyScatterRotationUnitHelper);
        }

        public override Type GetSpecialHitLineItemsPlayer()
        {
            return typeof(BuffaloChargeSpecialHitLineItemPlayer);
        }

        public override Type GetAnimationChain()
        {
            return typeof(BuffaloChargeAnimationChain);
        }

        public override Type GetFreeSpinPanelPlayer()
        {
            return typeof(BuffaloChargeFreeSpinPanelPlayer);
        }
    }
}
