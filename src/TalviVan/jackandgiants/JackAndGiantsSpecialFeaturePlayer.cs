/*
 * Runs a 2-second feature animation when the board shows ID 14 or 15. Each override scans the
 * board again through GetAnimationImages, so readiness, sound and playback all rest on the same
 * test: at least one such image. ID 14 plays the wild_harp_samll clip and ID 15 its default frame
 * animation; both are added to symbolPlayerList.
 */
using System.Collections.Generic;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsSpecialFeaturePlayer : SpecialFeaturePlayer
    {
        protected override List<ItemImage> GetAnimationImages()
        {
            var animationImages = new List<ItemImage>();
            var itemIdList = new List<int>
            {
                14, 15,
            };
            // All images of ID 14 are listed first, then those of ID 15.
            foreach (var itemId in itemIdList)
            {
                animationImages.AddRange(RotationController.Instance.FindItemImageList(itemId));
            }
            return animationImages;
        }

        protected override string GetSoundName()
        {
            // The empty name is returned when no image qualifies.
            return GetAnimationImages().Count > 0 ? "peashow" : string.Empty;
        }

        protected override bool IsReady()
        {
            return GetAnimationImages().Count > 0;
        }

        /// <summary>
        /// Minimum and maximum both equal GetAnimationTime, so the allowed play time is fixed at 2
        /// seconds.
        /// </summary>
        protected override float GetMinimumPlayingTime()
        {
            return GetAnimationTime();
        }

        protected override float GetMaximumPlayingTime()
        {
            return GetAnimationTime();
        }

        protected override float GetAnimationTime()
        {
            return 2;
        }

        protected override void PlayAnimation()
        {
            var aniImages = GetAnimationImages();
            foreach (var aniImage in aniImages)
            {
                if (aniImage.Item.symbol.ItemID == 14)
                {
                    var symbolAni = SymbolAnimationBuilder.BuildFrameAnimation(aniImage.Image, "wild_harp_samll");
                    symbolAni.SetRecover(false);
                    symbolAni.Play(GetAnimationTime(), 0, 1);
                    symbolPlayerList.Add(symbolAni);
                }
                else if (aniImage.Item.symbol.ItemID == 15)
                {
                    var symbolAni = SymbolAnimationBuilder.BuildFrameAnimation(aniImage);
                    symbolAni.SetRecover(false);
                    symbolAni.Play(GetAnimationTime(), 0, 1);
                    symbolPlayerList.Add(symbolAni);
                }
            }
        }
    }
}
