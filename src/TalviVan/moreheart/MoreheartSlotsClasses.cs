/*
 * Registers this theme's types with the framework. Each override returns the class to use for one
 * role, so the framework builds the theme's reels, results, controllers and feature players from
 * these types. The jackpot info is the one case where an instance is built directly from JSON, and
 * the free-spin statement reuses a type from another theme's namespace.
 */
using LitJson;
using TalviVan.beyondoasis;
using System;

namespace TalviVan.moreheart
{
    public class MoreHeartSlotsClasses : SlotsClasses
    {
        public MoreHeartSlotsClasses()
        {
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(MoreheartRotationUnitHelper);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(MoreHeartNormalUILogicController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(MoreHeartFreeUILogicController);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(MoreHeartClassicRotationUnit);
        }

        public override Type GetGridRotationUnit()
        {
            return typeof(MoreHeartGridRotationUnit);
        }

        public override Type GetSpinResult()
        {
            return typeof(MoreHeartSpinResult);
        }

        public override Type GetSpinResultList()
        {
            return typeof(MoreHeartSpinResultList);
        }
        public override Type GetThemeController()
        {
            return typeof(MoreHeartController);
        }
        public override Type GetFreeSpinHitPlayer()
        {
            return typeof(MoreHeartFreeSpinHitPlayer);
        }
        public override Type GetLineAnimationPlayer()
        {
            return typeof(MoreHeartLineAnimationPlayer);
        }
        public override Type GetJackpotUIController()
        {
            return typeof(MoreHeartJackPotUIController);
        }
        public override Type GetJackpotPlayingController()
        {
            return typeof(MoreHeartJackPotPlayingController);
        }
        /// <summary>
        /// Builds the object directly from the JSON data rather than returning a type.
        /// </summary>
        public override IJackpotInfo BuildJackpotInfo(JsonData jsonData)
        {
            return new MoreHeartJackpotInfo(jsonData);
        }
        public override Type GetRespinHitPlayer()
        {
            return typeof(MoreHeartRespinHitPlayer);
        }
        public override Type GetRespinChangePlayer()
        {
            return typeof(MoreHeartRespinChangePlayer);
        }
        public override Type GetRespinSettlementPlayer()
        {
            return typeof(MoreHeartRespinSettlementPlayer);
        }
        public override Type GetPlayBarUIController()
        {
            return typeof(MoreHeartPlayBarUIController);
        }
        public override Type GetClassicRotationController()
        {
            return typeof(MoreHeartClassicRotationController);
        }
        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(MoreHeartSpecialFeaturePlayer);
        }
        public override Type GetTriggerFreeSpin()
        {
            return typeof(MoreHeartTriggerFreeSpin);
        }
        public override Type GetFreeStatementFreeSpin()
        {
            // The free-spin statement type comes from the beyondoasis namespace rather than this
            // theme.
            return typeof(BeyondOasisStatementFreeSpin);
        }
    }
}
