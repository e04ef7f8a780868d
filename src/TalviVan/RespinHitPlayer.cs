/*
 * Plays a symbol animation on every bonus item for a respin hit and keeps each one so Stop can end
 * it. GetAllBonus returns no items here, so subclasses supply the images. The hit has zero minimum
 * and maximum time, no sound, and reports not ready.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class RespinHitPlayer : BaseFeaturePlayer
    {
        private const float MIN_PLAYING_TIME = 0f;
        protected List<ISymbolAnimation> symbolPlayerList = new List<ISymbolAnimation>();

        protected override float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected override float GetMaximumPlayingTime()
        {
            return 0f;
        }

        protected override string GetSoundName()
        {
            return string.Empty;
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.RespinHit;
        }

        protected override bool IsReady()
        {
            return false;
        }

        protected virtual List<ItemImage> GetAllBonus()
        {
            return new List<ItemImage>();
        }

        protected override void PlayAnimation()
        {
            List<ItemImage> bonusItems = GetAllBonus();
            foreach (ItemImage img in bonusItems)
            {
                Debug.LogFormat("Column: {0}, Row: {1}, ItemId: {2}, Animation: {3}", img.Column, img.Row, img.Item.symbol.ItemID, img.Item.symbol.AnimationName);

                // Items whose builder returns null are skipped and not tracked.
                ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation(img);
                if (animation != null)
                {
                    animation.Play(2f, 0, 1);
                    symbolPlayerList.Add(animation);
                }
            }
        }

        public override void Stop()
        {
            // Each ISymbolAnimation type in these files returns early from Stop once destroyed, so
            // stopping one that already finished and removed itself does nothing.
            foreach (ISymbolAnimation animation in symbolPlayerList)
            {
                animation.Stop();
            }
            symbolPlayerList.Clear();
            base.Stop();
        }
    }
}
