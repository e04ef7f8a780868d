/*
 * Plays the special hit-line effect for item 2, with the wild id 1 standing in for it in the first
 * three columns. The special item list and the "buffalo" sound are returned only when
 * IsSpecialItemHitLine(2) holds, and the playing time is fixed at twice the symbol animation time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace TalviVan.buffalocharge
{
    public class BuffaloChargeSpecialHitLineItemPlayer : SpecialHitLineItemsPlayer
    {
        private const int WILD_ID = 1;

        protected override List<int> GetSpecialItemIds()
        {
            if (IsSpecialItemHitLine(2))
            {
                return new List<int> {2};
            }
            return new List<int>();
        }

        protected override string GetSoundName()
        {
            if (IsSpecialItemHitLine(2))
            {
                return "buffalo" ;
            }
            return string.Empty;
        }

        /// <summary>
        /// Each of columns 0 to 2 must hold the item or a wild, so columns holding 2, wild, 2 pass,
        /// while 2, 2, then neither fails at column 2. After that, at least one hit-line position
        /// for the item is required.
        /// </summary>
        private bool IsSpecialItemHitLine(int itemID)
        {
            for (int i = 0; i < 3; i++)
            {
                if (!spinResult.IsHaveItemInColumn(i, itemID))
                {
                    if (!spinResult.IsHaveItemInColumn(i,WILD_ID))
                    {
                        return false;
                    }
                }
            }
            List<Position> poss = GetHitLineItemPositions(spinResult, itemID);
            if (poss.Count < 1)
            {
                return false;
            }
            return true;
        }

        protected override float GetMinimumPlayingTime()
        {
            return SYMBOL_ANIMATION_TIME * 2;
        }

        protected override float GetMaximumPlayingTime()
        {
            return GetMinimumPlayingTime();
        }

        public override void ShowItemAnimation(int row, int column, Symbol symbol)
        {
            // GetItemImage takes the column before the row, the reverse of this method's
            // parameters; if the image or its animation is missing, nothing plays.
            ItemImage itemImage = RotationController.Instance.GetItemImage(column,row);
            if (itemImage != null)
            {
                ISymbolAnimation animation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                if (animation != null)
                {
                    animation.Play(SYMBOL_ANIMATION_TIME,
                        0f, 2);
                }
            }
        }
    }
}
