using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// Intro of the popup that announces the free spins won: the count "times" pops up, then the
    /// "start" button appears and takes clicks.
    /// </summary>
    public class CountFreeSpinFadeIn : FreeSpinFadeIn
    {
        private Transform times;

        protected override void TimesInit()
        {
            times = HidePart("times");
        }

        protected override void TimesFadeIn()
        {
            PopIn(times);
        }

        protected override IEnumerable<Button> FindButtons()
        {
            return ButtonsUnder(FindPart("start"));
        }
    }
}
