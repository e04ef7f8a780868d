/*
 * Tells the shared slot framework which PeachTreasures classes to build. Each Get override returns
 * the theme type for one framework role: rotation unit and its helper, free and normal UI logic,
 * spin result, free-spin trigger, jackpot UI and jackpot player. BuildJackpotInfo turns jackpot
 * JSON into an info object.
 */
using LitJson;
using System;
using UnityEngine;
namespace TalviVan.peachtreasures
{
    public class PeachTreasuresSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(PeachTreasuresRotationUnitHelper);
        }

        public override Type GetFreeUILogicController()
        {
            return typeof(PeachTreasuresFreeUILogicController);
        }
        public override Type GetNormalUILogicController()
        {
            return typeof(PeachTreasuresNormalUILogicController);
        }
        public override Type GetClassicRotationUnit()
        {
            return typeof(PeachTreasuresRotationUnit);
        }
        public override Type GetSpinResult()
        {
            return typeof(PeachTreasuresSpinResult);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(PeachTreasuresTriggerFreeSpin);
        }
        public override Type GetJackpotUIController()
        {
            return typeof(PeachTreasuresJackpotUIController);
        }

        public override Type GetThemeJackpotPlayer()
        {
            return typeof(PeachTreasuresJackpotPlayer);
        }
        /// <summary>
        /// Builds a new PeachTreasuresJackpotInfo from the given JSON on each call; nothing is
        /// cached.
        /// </summary>
        public override IJackpotInfo BuildJackpotInfo(JsonData jsonData)
        {
            return new PeachTreasuresJackpotInfo(jsonData);
        }
    }
}
