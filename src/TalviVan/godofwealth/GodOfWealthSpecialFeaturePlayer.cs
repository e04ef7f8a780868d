/*
 * In free spins, plays a one-second special feature with the "hongbao" sound when item 6 appears
 * in both the first column and the column at index 4. Only the item-6 symbols in those two columns
 * are animated. The minimum and maximum playing times are both 1, so the feature always takes one
 * second.
 */
using PritaTra;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.godofwealth
{
    public class GodOfWealthSpecialFeaturePlayer : SpecialFeaturePlayer
    {
        private const float MIN_PLAYING_TIME = 1;

        private const float MAX_PLAYING_TIME = 1;

        public GodOfWealthSpecialFeaturePlayer() : base()
        {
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
            return 1;
        }

        protected override string GetSoundName()
        {
            return "hongbao";
        }

        protected override bool IsReady()
        {
            
            if (ThemeSession.Instance.IsFreeSpin() && spinResult.IsHaveItemInColumn(0, 6) && spinResult.IsHaveItemInColumn(4, 6))
            {
                return true;
            }
            return false;
        }

        protected override List<ItemImage> GetAnimationImages()
        {
            List<ItemImage> images = new List<ItemImage>();
            List<Position> poss = new List<Position>();
            // FindItemPositions returns every item-6 position on the grid. The loop keeps only
            // those in columns 0 and 4, the same columns IsReady checks.
            poss = spinResult.FindItemPositions(6);
            foreach (Position pos in poss) 
            {
                if (pos.Column == 0 || pos.Column == 4)
                {
                    images.Add(RotationController.Instance.GetItemImage(pos));
                }
            }
            return images;
        }
    }
}
