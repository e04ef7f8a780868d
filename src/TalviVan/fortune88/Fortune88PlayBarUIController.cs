/*
 * Keeps the retrigger label empty whenever the play bar refreshes it; retriggers show on the
 * FreeCount lantern instead.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TalviVan.fortune88
{
    public class Fortune88PlayBarUIController : PlayBarUIController
    {
        public override void RefreshRetriggerTimes()
        {
            RetriggerText.text = string.Empty;
        }

    }
}
