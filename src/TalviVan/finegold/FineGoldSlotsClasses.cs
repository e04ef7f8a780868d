/*
 * Serves as this theme's type table. The framework asks it which rotation helper, rotation unit,
 * free-spin trigger and jackpot controller classes to use, builds jackpot info through it, and
 * reads IsAllLine as true.
 */
using System;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.finegold
{
    public class FineGoldSlotsClasses : SlotsClasses
    {
        public override Type GetRotationUnitHelper()
        {
            return typeof(FineGoldRotationUnitHelper);
        }

        public override Type GetClassicRotationUnit()
        {
            return typeof(FineGoldRotationUnit);
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(FineGoldTriggerFreeSpin);
        }

        public override Type GetJackpotUIController()
        {
            return typeof(FineGoldJackpotUIController);
        }

        /// <summary>
        /// The raw JSON goes to FineGoldJackpotInfo, whose getters all report 0.
        /// </summary>
        public override IJackpotInfo BuildJackpotInfo(LitJson.JsonData jsonData)
        {
            return new FineGoldJackpotInfo(jsonData);
        }
        
        public override bool IsAllLine()
        {
            return true;
        }
    }
}
