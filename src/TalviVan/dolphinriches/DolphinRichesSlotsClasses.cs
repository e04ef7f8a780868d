/*
 * Supplies this theme's free-spin trigger and the shared any-scatter rotation helper; all other
 * components keep the SlotsClasses defaults.
 */
using System;
using UnityEngine;
namespace TalviVan.dolphinriches
{
    public class DolphinRichesSlotsClasses : SlotsClasses
    {
        public override Type GetTriggerFreeSpin()
        {
            return typeof(DolphinRichesTriggerFreeSpin);
        }

        public override Type GetRotationUnitHelper()
        {
            return typeof(AnyScatterRotationUnitHelper);
        }

    }
}
