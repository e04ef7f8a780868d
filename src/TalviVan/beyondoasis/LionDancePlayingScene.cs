/*
 * Exposes the current playing scene and its theme utility typed as the Lion Dance versions, and
 * has the scene add a LionDanceThemeUtility component when it asks for a theme utility.
 */
using UnityEngine;

namespace TalviVan.beyondoasis
{
    public class LionDancePlayingScene : LightningLinkPlayingScene
    {
        public static new LionDancePlayingScene Instance
        {
            // The as cast gives null when the shared instance is some other scene type;
            // CurThemeUtility behaves the same way.
            get { return LightningLinkPlayingScene.Instance as LionDancePlayingScene; }
        }

        public new LionDanceThemeUtility CurThemeUtility
        {
            get { return base.CurThemeUtility as LionDanceThemeUtility; }
        }

        protected override ThemeUtility GetThemeUtility()
        {
            return gameObject.AddComponent<LionDanceThemeUtility>(AddComponentType.OnlyOne);
        }
    }
}
