/*
 * Plays a two-second frame animation on each item image that RotationController returns for item
 * ID 0. It counts as ready only when at least one such image exists. Each animation is added to
 * the base class's symbolPlayerList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PritaTra;

namespace TalviVan.shedevil
{
    public class SheDevilSpecialFeaturePlayer : SpecialFeaturePlayer
    {
        public SheDevilSpecialFeaturePlayer()
        {
        }

        protected override bool IsReady()
        {
            // GetAnimationImages queries the rotation controller afresh on every call, so IsReady
            // and PlayAnimation each perform their own lookup.
            return GetAnimationImages().Count > 0;
        }

        protected override float GetAnimationTime()
        {
            return 2f;
        }

        /// 获取所有用来做Feature的动画
        protected override List<ItemImage> GetAnimationImages()
        {
            // 查找当前页面上的Symbol的动画
            int slot_0 = 0;
            return RotationController.Instance.FindItemImageList(slot_0);
        }

        protected override void PlayAnimation()
        {
            List<ItemImage> list_images = GetAnimationImages();
            foreach (ItemImage itemImage in list_images)
            {
                FrameAnimation animation = SymbolAnimationBuilder.BuildFrameAnimation(itemImage);
                // Recovery is turned off for each animation before it starts.
                animation.SetRecover(false);
                animation.Play(GetAnimationTime(), 0, 1);
                symbolPlayerList.Add(animation);
            }
        }
    }
}
