/*
 * Registers this theme's classes with the slots framework. Each override returns the Type to use
 * for one role, such as the spin result, the controllers, rotation units, line and respin players,
 * and the playing scene. Every role but the rotation unit helper maps to a BeyondOasis type; that
 * one uses the shared AnyScatterRotationUnitHelper. Jackpot info is the one member that builds an
 * object, from the given JSON data.
 */
using System;
using LitJson;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisSlotsClasses : SlotsClasses
    {

        public override Type GetRotationUnitHelper()
        {
            return typeof(AnyScatterRotationUnitHelper);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(BeyondOasisNormalUILogicController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(BeyondOasisFreeUILogicController);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(BeyondOasisClassicRotationUnit);
        }

        public override Type GetSpinResult()
        {
            // The controller and free UI logic cast results to BeyondOasisSpinResult, so this type
            // must match.
            return typeof(BeyondOasisSpinResult);
        }

        public override Type GetSpinResultList()
        {
            return typeof(BeyondOasisSpinResultList);
        }

        public override Type GetThemeController()
        {
            return typeof(BeyondOasisController);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(BeyondOasisTriggerFreeSpin);
        }

        public override Type GetJackpotUIController()
        {
            return typeof(BeyondOasisJackpotUIController);
        }

        public override Type GetJackpotPlayingController()
        {
            return typeof(BeyondOasisJackpotPlayingController);
        }

        public override Type GetClassicRotationController()
        {
            return typeof(BeyondOasisClassicRotationController);
        }

        public override Type GetFreeStatementFreeSpin()
        {
            return typeof(BeyondOasisStatementFreeSpin);
        }

        public override Type GetGridRotationUnit()
        {
            return typeof(BeyondOasisGridRotationUnit);
        }

        public override Type GetGridRotationController()
        {
            return typeof(BeyondOasisGridRotationController);
        }

        public override Type GetLineAnimationPlayer()
        {
            return typeof(BeyondOasisLineAnimationPlaer);
        }

        public override Type GetRespinHitPlayer()
        {
            return typeof(BeyondOasisRespinHitPlayer);
        }

        public override Type GetRespinChangePlayer()
        {
            return typeof(BeyondOasisRespinChangePlayer);
        }

        public override Type GetRespinSettlementPlayer()
        {
            return typeof(BeyondOasisRespinSettlementPlayer);
        }

        public override IJackpotInfo BuildJackpotInfo(JsonData jsonData)
        {
            return new BeyondOasisJackpotInfo(jsonData);
        }

        /// <summary>
        /// BeyondOasisPlayingScene.Instance casts the base instance, so it returns null unless this
        /// type is the one registered here.
        /// </summary>
        public override Type GetPlayingScene()
        {
            return typeof(BeyondOasisPlayingScene);
        }

    }
}
