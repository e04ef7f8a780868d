/*
 * Reports a theme's orientation: a name whose lowercase form is in VerticalThemeList is Vertical,
 * and any other name is Horizontal.
 */
using EvleRio;
using System.Collections.Generic;
using UnityEngine;

namespace EvleRio
{
    public class ThemeOrientationHelper
    {
        private static readonly List<string> VerticalThemeList = new List<string>();

        public static Theme.Orientation GetThemeOrientation(string themeName)
        {
            return VerticalThemeList.Contains(themeName.ToLower()) ? Theme.Orientation.Vertical : Theme.Orientation.Horizontal;
        }

    }
}
