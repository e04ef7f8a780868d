using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// Intro of the free-spin statement (the popup with the round's win): the win "label_win"
    /// pops up in the times step and the "collect" button takes clicks last. Themes override
    /// single steps, or all of them to show the statement their own way.
    /// </summary>
    public class StatementFreeSpinFadeIn : FreeSpinFadeIn
    {
        private Transform winLabel;

        protected override void TimesInit()
        {
            WinLabelInit();
        }

        protected override void TimesFadeIn()
        {
            WinLabelFadeIn();
        }

        protected virtual void WinLabelInit()
        {
            winLabel = HidePart("label_win");
        }

        protected virtual void WinLabelFadeIn()
        {
            PopIn(winLabel);
        }

        protected override IEnumerable<Button> FindButtons()
        {
            return ButtonsUnder(FindPart("collect"));
        }
    }
}
