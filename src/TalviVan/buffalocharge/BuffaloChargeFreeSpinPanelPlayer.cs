/*
 * Plays a fixed 7-second buffalo panel for the free-spin announcement: the minimum, maximum and
 * animation times are all 7, IsReady returns true and the sound is "run". PlayAnimation
 * instantiates the background prefab under this transform. When its "buffalo" spine animation
 * builds, it adds a ScreenShake and turns on the shared shake flag.
 */
using UnityEngine;

namespace TalviVan.buffalocharge
{
    public class BuffaloChargeFreeSpinPanelPlayer : FreeSpinPanelPlayer
    {
        private const float MIN_PLAYING_TIME = 7F;
        private const float MAX_PLAYING_TIME = 7F;

        protected override void PlayAnimation()
        {
            Debug.Log("动画播放时长为："+GetMaximumPlayingTime()+"     "+GetMinimumPlayingTime());
            animationObj =  UnityEngine.Object.Instantiate(SlotsResourcesLoader.GetGameObject("slots__buffalocharge__animation__bg_free"), transform);
            ISymbolAnimation buffaloAnimation = SymbolAnimationBuilder.BuildSpineAnimationWithObj(animationObj,"buffalo");
            if (buffaloAnimation != null)
            {
                animationObj.AddComponent<ScreenShake>();
                ScreenShake.isshakeCamera = true;
                buffaloAnimation.Play(GetAnimationTime(),
                    0f, 1);
            }
        }

        protected override bool IsReady()
        {
            return true;
        }

        /// <summary>
        /// ScreenShake.isshakeCamera is static and shared by all instances, so Stop clears it
        /// first, then destroys the panel object, and only then runs base.Stop.
        /// </summary>
        public override void Stop()
        {
            if (ScreenShake.isshakeCamera)
            {
                ScreenShake.isshakeCamera = false;
            }
            if (animationObj != null)
            {
                Destroy(animationObj);
            }
            base.Stop();
        }

        protected override float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected override float GetMaximumPlayingTime()
        {
            return MAX_PLAYING_TIME;
        }

        protected override float GetAnimationTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected override string GetSoundName()
        {
            return "run";
        }
    }
}
