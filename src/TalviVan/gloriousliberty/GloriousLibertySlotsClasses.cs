/*
 * Tells the shared slots framework which theme classes to use for each role in this theme: the
 * rotation unit and its helper, UI and jackpot controllers, respin players, spin result parsing,
 * free spin screens and the animation chain. Each override returns a Type, which callers create as
 * they need it; ShowJackpot, for example, adds the jackpot playing controller type as a component.
 * BuildJackpotInfo instead returns a built object parsed from the given JSON. The free-spin
 * statement screen uses the BeyondOasis theme's class instead of a class from this theme.
 */
using LitJson;
using System;
using UnityEngine;

namespace TalviVan.gloriousliberty
{
    public class GloriousLibertySlotsClasses : SlotsClasses
    {
        public GloriousLibertySlotsClasses() : base()
        {
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(GloriousLibertyRotationUnitHelper);
        }

        public override Type GetNormalUILogicController()
        {
            return typeof(GloriousLibertyNormalUILogicController);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(GloriousLibertyFreeUILogicController);
        }

        public override Type GetRespinHitPlayer()
        {
            return typeof(GloriousLibertyRespinHitPlayer);
        }

        public override Type GetRespinSettlementPlayer()
        {
            return typeof(GloriousLibertyRespinSettlementPlayer);
        }

        public override Type GetPlayBarUIController()
        {
            return typeof(GloriousLibertyPlayBarUIController);
        }

        public override Type GetSpinResult()
        {
            return typeof(GloriousLibertySpinResult);
        }

        public override Type GetSpinResultList()
        {
            return typeof(GloriousLibertySpinResultList);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(GloriousLibertyRotationUnit);
        }

        public override Type GetThemeController()
        {
            return typeof(GloriousLibertyController);
        }

        public override Type GetJackpotPlayingController()
        {
            return typeof(GloriousLibertyJackPotPlayingController);
        }

        public override Type GetJackpotUIController()
        {
            return typeof(GloriousLibertyJackPotUIController);
        }

        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(GloriouslibertySpecialFeaturePlayer);
        }

        public override IJackpotInfo BuildJackpotInfo(JsonData jsonData)
        {
            return new GloriousLibertyJackpotInfo(jsonData);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(GlorioueLibertyTriggerFreeSpin);
        }

        public override Type GetFreeStatementFreeSpin()
        {
            return typeof(TalviVan.beyondoasis.BeyondOasisStatementFreeSpin);
        }

        public override Type GetAnimationChain()
        {
            return typeof(GloriousLibertyAnimationChain);
        }
    }
}
