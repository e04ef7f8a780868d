/*
 * Sets this theme's free-spin trigger, its special feature player and an adjacent-scatter rotation
 * helper. Every other role keeps the base class's type.
 */
using System;
using UnityEngine;

namespace TalviVan.godofwealth
{
    public class GodOfWealthSlotsClasses : SlotsClasses
    {
        public GodOfWealthSlotsClasses() : base()
        {
        }

        public override Type GetTriggerFreeSpin()
        {
            return typeof(GodOfWealthTriggerFreeSpin);
        }

        public override Type GetSpecialFeaturePlayer()
        {
            return typeof(GodOfWealthSpecialFeaturePlayer);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(AdjacentScatterRotationUnitHelper);
        }
    }
}
