/*
 * Drives one cell of the grid layout for this theme, where each cell spins on its own. ResetSymbol
 * rebuilds a cell's image from its item: ID 2 cells get a random bonus label, ScatterId and NvId
 * cells are dimmed, and all others get a black mask image. When results arrive, a server bonus
 * entry whose row and column match current_pos replaces the cell's decoration. Once the cell
 * stops, its ID 2 images go to LionDance.instance.FixedElectrc, and the base appear animation does
 * not run.
 */
using System;
using System.Collections.Generic;
using EvleRio;
using TalviVan.beyondoasis;
using UnityEngine;
using UnityEngine.UI;
using GridRotationUnit = TalviVan.GridRotationUnit;
/// <summary>
/// 格子转轮运动的转轮部分.
/// </summary>
namespace TalviVan.liondance
{
public class LionDanceGridRotationUnit : GridRotationUnit
    {
        private const int ScatterId = 0;
        private const int NvId = 1;
        public bool isRespin = false;
        /// <summary>
        /// Children are destroyed first so labels or masks from the previous symbol do not pile up.
        /// Colour, sprite and scale are then reset to plain values before the new decoration is
        /// added.
        /// </summary>
        protected override void ResetSymbol(Image image, Item item)
        {
            DestroyChildren(image);
            image.color = new Color(1f, 1f, 1f, 1f);
            image.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
            image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
            image.SetNativeSize();
            image.transform.localScale = new Vector3(1f, 1f, 1f);
            if (item.symbol.ItemID == 2)
            {
                DrawBonusFeature(image);
            }
            else
            {
                DrawItemMask(item, image);
            }
        }

        private void DestroyChildren(Image image)
        {
            Transform[] children = TranformHelper.FindChildrenNotItSelf(image.transform, false);
            if (children != null && children.Length != 0)
            {
                for (int i = 0; i < children.Length; i++)
                {
                    UnityEngine.Object.Destroy(children[i].gameObject);
                }
            }
        }
        /// <summary>
        /// Makes the same choice as the classic reel: about a 30% chance of a jackpot tier picked
        /// uniformly from three names, otherwise 1 to 4 times the total bet, since the integer
        /// Random.Range excludes its upper bound.
        /// </summary>
        private void DrawBonusFeature(Image image)
        {
            string[] str = new string[] { "mini", "minor", "major" };
            var i = UnityEngine.Random.Range(0, 100f);
            if (i < 30f)
            {
                string s = str[UnityEngine.Random.Range(0, str.Length)];
                LionDance.CreateBuonus_Up("JACKPOT", s, image.transform);
            }
            else
            {
                long count = UnityEngine.Random.Range(1, 5) * ThemeSession.Instance.TotalBets;
                LionDance.CreateBuonus_Up("TOTAL_BET", count.ToString(), image.transform);
            }
        }

        /// <summary>
        /// Item IDs other than ScatterId and NvId get a child mask image built from the theme's
        /// __base__black resource. Those two IDs are only tinted to 30% brightness instead.
        /// </summary>
        private void DrawItemMask(Item item, Image image)
        {
            if (item.symbol.ItemID != ScatterId && item.symbol.ItemID != NvId)
            {
                LionDance.CreateImage("item_mask", image.transform, Vector3.zero,
                    ThemeManager.GetInstance().GetThemeResourcesName() + "__base__black");
                return;
            }

            if (item.symbol.ItemID == NvId || item.symbol.ItemID == ScatterId)
            {
                image.color = new Color(0.3f, 0.3f, 0.3f);
            }
        }


        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, ItemImage symbol)
        {
            FeatureBonus((LionDanceSpinResult)spinResult, symbol);
            base.DoSomeThingWithResultSymbols(spinResult, symbol);
        }

        /// <summary>
        /// Returns when Bonus_Count is 0. Only an entry matching both this cell's row and column
        /// applies; the cell's children are removed and its colour is restored to white so that a
        /// dimmed tint does not show under the server's bonus.
        /// </summary>
        private void FeatureBonus(LionDanceSpinResult spinResult, ItemImage symbol)
        {
            if (spinResult.Bonus_Count == 0)
            {
                return;
            }

            List<BeyondOasisBonusFeature> Bonus_Feature = spinResult.Bonus_Feature;
            foreach (BeyondOasisBonusFeature item in Bonus_Feature)
            {
                int row = item.row;
                int col = item.col;
                string type = item.type;
                string reward = item.reward;
                if (col != current_pos.Column || row != current_pos.Row)
                {
                    continue;
                }

                    DestroyChildren(symbol.Image);
                    symbol.Image.color = new Color(1f, 1f, 1f, 1f);
                    LionDance.CreateBuonus_Up(type, reward, symbol.Image.transform);
                
               
            }
        }

        /// <summary>
        /// The ID 2 images are gathered after the base stop logic. FixedElectrc receives the list
        /// even when it is empty, while the sound plays only when it holds at least one image.
        /// </summary>
        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            List<ItemImage> itemImages = new List<ItemImage>();
            itemImages.AddRange(FindItemImageList(2));
            if (itemImages.Count != 0)
            {
                SlotsSoundPlayer.Instance.Play("lightning_frame");
            }
            Debug.Log("当前unitid："+GetUnitId() +"   itemImages:"+itemImages.Count);
            LionDance.instance.FixedElectrc(itemImages);
        }

        /// <summary>
        /// Left empty so the base appear animation does not run for these cells.
        /// </summary>
        protected override void PlayAppearAnimation()
        {
        }
    }
}
