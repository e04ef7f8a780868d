/*
 * Plays the BigKangaroo special feature during free spins: for each image returned by
 * FindItemImageList(0) it spawns a temporary "shandian" overlay above the symbol and plays the
 * symbol's "scatter" animation. The minimum, maximum and animation times all return 2.2 seconds.
 * IsReady and GetAnimationImages use the same lookup, so playback is gated on the same list that
 * gets animated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.bigkangaroo{
    public class BigKangarooSpecialFeaturePlayer : SpecialFeaturePlayer
    {
        private const float MIN_PLAYING_TIME = 2.2F;
        private const float MAX_PLAYING_TIME = 2.2F;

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

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.SpecialFeature;
        }

        protected override string GetSoundName()
        {
            // A sound name is returned only when column 4 holds item 0; otherwise the empty string
            // is returned.
            if (spinResult.IsHaveItemInColumn(4, 0))
            {
                return "shandianmusic";
            }
            return string.Empty;
        }

        protected override List<ItemImage> GetAnimationImages()
        {
            return RotationController.Instance.FindItemImageList(0);
        }

        protected override bool IsReady()
        {
            return ThemeSession.Instance.IsFreeSpin() && RotationController.Instance.FindItemImageList(0).Count > 0;
        }

        protected override void PlayAnimation()
        {
            // A single try wraps the whole loop, so an exception on one image is logged and the
            // remaining images are not animated.
            try
            {
                foreach (ItemImage itemImage in GetAnimationImages())
                {
                    SlotsSoundPlayer.Instance.Play("shandianmusic");
                    GameObject go = itemImage.Image.gameObject;
                    // The overlay is parented to the symbol's GameObject and placed 323 units up
                    // in local space; it is destroyed after 1 second even though its animation is
                    // started with 2.
                    Image image = UnityEngine.Object.Instantiate(SlotsPrefabs.image, go.transform);
                    image.gameObject.transform.SetAsLastSibling();
                    image.transform.localScale = Vector3.one;
                    image.transform.localPosition = new Vector3(0.0f, 323.0f, 0f);
                    ISymbolAnimation shandianAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(image, "shandian");
                    shandianAnimation.Play(2f,
                       0f, 1);
                    UnityEngine.Object.Destroy(image.gameObject, 1.0F);

                    ISymbolAnimation scatterAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage.Image, "scatter");
                    scatterAnimation.Play(2f,
                        0f, 1);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
