using System.Collections.Generic;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// Intro of the popup where the player picks the free spins: the choices, which are its
    /// buttons, pop up together in the times step and take clicks one step later.
    /// </summary>
    public class ChooseFreeSpinFadeIn : FreeSpinFadeIn
    {
        /// <summary>
        /// The choices are hidden with the buttons.
        /// </summary>
        protected override void TimesInit()
        {
        }

        protected override void TimesFadeIn()
        {
            foreach (Button choice in buttons)
            {
                PopIn(choice.transform);
            }
        }

        /// <summary>
        /// Already shown, so they only start taking clicks.
        /// </summary>
        protected override void ButtonFadeIn()
        {
            ReleaseButtons();
        }

        protected override IEnumerable<Button> FindButtons()
        {
            return ButtonsUnder(PopupRoot);
        }
    }
}
