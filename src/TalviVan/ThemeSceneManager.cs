using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// Root of the Theme scene: it adds the playing scene of the theme being entered, whose type
    /// the theme's SlotsClasses gives.
    /// </summary>
    public class ThemeSceneManager : MonoBehaviour
    {
        public static ThemeSceneManager Instance { get; private set; }

        public PlayingScene CurPlayingScene { get; private set; }

        private void Awake()
        {
            Instance = this;
            SlotsClasses slots = SlotsClasses.BuildSlotsClass(ThemeConfigPool.GetCurrentConfig().PlayingName);
            CurPlayingScene = (PlayingScene)gameObject.AddComponent(slots.GetPlayingScene());
        }
    }
}
