/*
 * Adds a half-second delay before the base special-feature playback whenever respins remain. It
 * supplies no images for special effects.
 */
using EvleRio;
using System.Collections;
using System.Collections.Generic;

namespace TalviVan.moreheart
{
    public class MoreHeartSpecialFeaturePlayer : SpecialFeaturePlayer
    {
        public MoreHeartSpecialFeaturePlayer()
        {
        }
        protected override bool IsReady()
        {
            return ThemeSession.Instance.HasReSpinLeft();
        }

        // 获得需要播特殊动效的图标列表
        protected override List<ItemImage> GetAnimationImages()
        {
            // With an empty list, the base player has no symbols to animate here.
            return new List<ItemImage>();
        }

        public override IEnumerator Play()
        {
            if (IsReady())
            {
                // The delay applies only while respins remain; the base Play runs in both cases.
                yield return new UnityEngine.WaitForSeconds(0.5f);
            }
            yield return base.Play();
        }
    }
}
