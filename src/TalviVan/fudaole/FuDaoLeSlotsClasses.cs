/*
 * Maps each overridable slot role to its FuDaoLe type, so code asking this class for a Type gets
 * the theme's controllers, reel unit, spin result parsing, feature players, jackpot handling and
 * animation chain. Each method returns a fixed typeof and holds no state.
 */
using System;

namespace TalviVan.fudaole
{
    public class FuDaoLeSlotsClasses: SlotsClasses
    {
        public override Type GetThemeController()
        {
            return typeof(FuDaoLeController);
        }

        public override Type GetRotationGroup()
        {
            return typeof(FuDaoLeRotationGroup);
        }

        public override Type GetClassicRotationController()
        {
            return typeof(FuDaoLeRotationController);
        }

        public override Type GetClassicRotationUnit()
        {
            // FuDaoLeRotationUnit casts every result it places to FuDaoLeSpinResult, so this must
            // stay paired with GetSpinResult below.
            return typeof(FuDaoLeRotationUnit);
        }

        public override Type GetSpinResult()
        {
            return typeof(FuDaoLeSpinResult);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(FuDaoLeTriggerFreeSpin);
        }

        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(FuDaoLeFreeSpinHitPlayer);
        }

        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(FuDaoLeSpecialFeaturePlayer);
        }

        public override Type GetLineAnimationPlayer()
        {
            return typeof(FuDaoLeHitLineAnimation);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(FuDaoLeRotationUnitHelper);
        }

        public override Type GetJackpotUIController()
        {
            return typeof(FuDaoLeJackpotUIController);
        }

        public override Type GetJackpotPlayingController()
        {
            return typeof(FuDaoLeJackpotPlayingController);
        }

        public override Type GetThemeJackpotPlayer()
        {
            return typeof(FuDaoLeThemeJackpotPlayer);
        }
        public override Type GetAnimationChain()
        {
            return typeof(FuDaoLeAnimationChain);
        }
        
    }
}
