using EvleRio;
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// The panel that takes the player into free spins, played by themes whose chain calls
    /// Ani_FreeSpinChangeScene: the theme's free_spin_panel prefab fades in over the reels, stays
    /// for the playing time and is removed on Stop.
    /// </summary>
    public class FreeSpinPanelPlayer : BaseFeaturePlayer
    {
        private const float FADE_TIME = 0.5f;

        protected GameObject animationObj;

        protected override float MIN_PLAYING_TIME
        {
            get { return 2f; }
        }

        protected override float MAX_PLAYING_TIME
        {
            get { return 3f; }
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.FreeSpinPanel;
        }

        protected override string GetSoundName()
        {
            return "free_spin_panel";
        }

        private static string GetPanelPath()
        {
            return ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/free_spin_panel";
        }

        /// <summary>
        /// Only themes that ship the panel play it.
        /// </summary>
        protected override bool IsReady()
        {
            return SlotsResourcesLoader.ThemeResourcesLoader.Contains(GetPanelPath());
        }

        protected override void PlayAnimation()
        {
            animationObj = Instantiate(SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(GetPanelPath()), PlayBarUIController.Instance.TopView);
            Painter.FadeIn(animationObj.transform, 1f, FADE_TIME);
        }

        public override void Stop()
        {
            if (animationObj != null)
            {
                Destroy(animationObj);
                animationObj = null;
            }
            base.Stop();
        }
    }
}
