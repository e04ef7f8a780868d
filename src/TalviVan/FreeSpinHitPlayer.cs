/*
 * Presents a free-spin trigger. It lowers the music, writes the won free spins to the bottom bar,
 * finds the scatter symbols and loops their animations, while the base Play holds for 4 s. Which
 * scatters animate depends on IsAdjacent from the rotation unit helper. Stop restores the music
 * volume and stops the symbol animations it started.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class FreeSpinHitPlayer : BaseFeaturePlayer
    {

        /// <summary>
        /// The item ID that both image searches match against.
        /// </summary>
        protected int SCATTER_ID;
        protected List<ISymbolAnimation> symbolPlayerList = new List<ISymbolAnimation>();

        protected override float GetMinimumPlayingTime()
        {
            // Minimum and maximum are both 4 s, so Play waits 4 s after the animation and unlocks
            // with no further wait.
            return 4.0f;
        }

        protected override float GetMaximumPlayingTime()
        {
            return 4.0f;
        }

        public virtual int GetLoopPlayTimes()
        {
            // Returning int.MaxValue makes Stop leave the symbol animations running.
            return 2;
        }

        protected override string GetSoundName()
        {
            return "free_spin_hit";
        }

        protected override AnimationState GetAnimationState()
        {
            return AnimationState.FreeSpinHit;
        }

        protected virtual List<ItemImage> GetAnimationImagesAnyPostions()
        {
            return RotationController.Instance.FindItemImageList(SCATTER_ID);
        }

        protected virtual List<ItemImage> GetAnimationImagesAdjacent()
        {
            var itemImageList = new List<ItemImage>();

            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                // Collects scatters column by column from the left and stops at the first column
                // without one. With scatters in columns 0, 1 and 3, only those in 0 and 1 animate.
                if (!spinResult.IsHaveItemInColumn(i, SCATTER_ID)) break;
                for (int j = 0; j < spinResult.GetItemList(i).Count; j++)
                {
                    var itemImage = RotationController.Instance.GetItemImage(i, j);
                    // This test reads the symbol on the displayed ItemImage, while the column
                    // check above reads spinResult.
                    if (itemImage.Item.symbol.ItemID == SCATTER_ID)
                    {
                        itemImageList.Add(RotationController.Instance.GetItemImage(i, j));
                    }
                }
            }
            return itemImageList;
        }

        protected override void PlayAnimation()
        {
            // ChangeMusicVolumn is undone by ResumeMusicVolumn in Stop.
            SlotsMusicPlayer.Instance.ChangeMusicVolumn();
            SetBottonText();
            List<ItemImage> itemImageList = new List<ItemImage>();
            if (SlotsClasses.GetDefault().GetRotationUnitHelperInst()
                .IsAdjacent())
            {
                itemImageList = GetAnimationImagesAdjacent();
            }
            else
            {
                itemImageList = GetAnimationImagesAnyPostions();
            }
            foreach (var itemImage in itemImageList)
            {
                Debug.LogFormat("Column: {0}, Row: {1}, ItemId: {2}, Animation: {3}", itemImage.Column, itemImage.Row,
                    itemImage.Item.symbol.ItemID, itemImage.Item.symbol.AnimationName);
                var symbolPlayer = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage);
                if (symbolPlayer != null)
                {
                    symbolPlayer.Play(2.0f, 0.0f, GetLoopPlayTimes());
                    symbolPlayerList.Add(symbolPlayer);
                }
            }
        }

        public override void Stop()
        {
            SlotsMusicPlayer.Instance.ResumeMusicVolumn();
            if (GetLoopPlayTimes() != int.MaxValue)
            {
                foreach (var symbolPlayer in symbolPlayerList)
                {
                    symbolPlayer.Stop();
                }
                symbolPlayerList.Clear();
            }

            base.Stop();
        }

        protected virtual void SetBottonText()
        {
            // A free-spin count takes precedence, so 10 spins shows YOU WON 10 FREE SPINS even if
            // a choice is also set. With neither set, the bottom text is left unchanged.
            if (spinResult.FreeSpinCount != 0)
            {
                PlayBarUIController.Instance.SetBottomText("YOU WON " + spinResult.FreeSpinCount + " FREE SPINS");
            }
            else if (spinResult.ChooseFreeSpin != 0)
            {
                PlayBarUIController.Instance.SetBottomText("YOU WON A FREE GAME");
            }
        }
    }
}
