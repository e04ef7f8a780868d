using System;
using TalviVan;

namespace TalviVan.butterflykiss{
    /// <summary>
    /// Overrides only the rotation helper, the spin result, the free UI, the trigger and the animation chain.
    /// </summary>
    public class ButterflyKissSlotsClasses : SlotsClasses
    {      
        public override Type GetRotationUnitHelper()
        {
            return typeof(AdjacentScatterRotationUnitHelper);
        }
        public override Type GetSpinResult()
        {
            return typeof(ButterflyKissSpinResult);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(ButterflyKissFreeUILogicController);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(ButterflyKissTriggerFreeSpin);
        }

        public override Type GetAnimationChain()
        {
            return typeof(ButterflyKissAnimationChain);
        }
    }
}
