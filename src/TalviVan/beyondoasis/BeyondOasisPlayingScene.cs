/*
 * Exposes the lightning-link scene and its utility typed for this theme, and has the scene create
 * a single BeyondOasisThemeUtility component; the typed getters return null when the underlying
 * object is another type.
 */
using UnityEngine;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisPlayingScene : LightningLinkPlayingScene
    {
        public static new BeyondOasisPlayingScene Instance
        {
            get
            {
                return LightningLinkPlayingScene.Instance as BeyondOasisPlayingScene;
            }
        }

        public new BeyondOasisThemeUtility CurThemeUtility
        {
            get
            {
                return base.CurThemeUtility as BeyondOasisThemeUtility;
            }
        }

        protected override ThemeUtility GetThemeUtility()
        {
            return GameObjectHelper.AddComponent<BeyondOasisThemeUtility>(gameObject, AddComponentType.OnlyOne);
        }
    }
}
