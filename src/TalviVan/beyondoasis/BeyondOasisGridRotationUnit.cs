/*
 * Drives one grid cell's spinning reel for the BeyondOasis theme. It builds three random symbol
 * images stacked vertically, and spaces them three viewport heights apart on column 1 during free
 * spins. Each symbol reset clears the child decorations and swaps the sprite. It then gives bonus
 * symbols a random jackpot or coin label and darkens or masks the others. When the result lands, a
 * bonus symbol in this cell is relabelled from the spin result's feature at this cell's position,
 * and OnStoped collects symbols with ids 2 and 14 for BeyondOasis.instance.FixedElectrc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisGridRotationUnit : GridRotationUnit
    {

        private const int ScatterId = 0;
        private const int NvId = 1;
        public bool isRespin;
        public override ItemImage CreateRandomSymbolGroup()
        {
            // Draws a random item for this column through SpinResultBuilder, shows its sprite at
            // native size at the unit's origin, and wraps it together with the current cell's
            // column and row.
            Item item = GetRandomItem();
            Image image = Instantiate(SlotsPrefabs.image, transform);
            image.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
            image.SetNativeSize();
            image.transform.localPosition = new Vector3(0, 0, 0);
            image.transform.localScale = new Vector3(1f, 1f, 1f);
            image.name = name + "_item";
            return new ItemImage(item, image, current_pos.Column, current_pos.Row);
        }

        private Item GetRandomItem() {
            return SpinResultBuilder.RandomItem(GetColumn());
        }

        protected override void InitThreeRotationCell()
        {
            // Cell 0 is anchored half a viewport above PanelContainer_BottomPosY, or 1.5 viewports
            // above it on column 1 during free spins. Cells 1 and 2 are placed relative to the
            // previous cell, so this order matters.
            for (int i = 0; i < 3; i++)
            {
                ItemImage itemImage = CreateRandomSymbolGroup();
                itemImage.Image.name = itemImage.Image.name + "_" + i;
                RotationCells[i] = itemImage.Image.gameObject;

                if (i == 0)
                {
                    float height = transform.GetComponent<RectTransform>().rect.height;
                    itemImage.Image.transform.localPosition = new Vector3(0, PanelContainer_BottomPosY + viewPortHeight / 2, 0);
                    if (ThemeSession.Instance.IsFreeSpin() && current_pos.Column == 1) {
                        itemImage.Image.transform.localPosition = new Vector3(0, PanelContainer_BottomPosY + viewPortHeight * 3 / 2, 0);
                    }
                }
                else
                {
                    itemImage.Image.transform.localPosition = GetPanelPositionAccordingPrevOne(itemImage.Image.gameObject);
                }
            }
        }

        protected override Vector3 GetPanelPositionAccordingPrevOne(GameObject panel) {
            // On column 1 during free spins, each cell sits three viewport heights above the
            // previous one. For example, with viewPortHeight 200 and the previous cell at y 300,
            // the next cell lands at y 900.
            if (ThemeSession.Instance.IsFreeSpin() && current_pos.Column == 1) {
                GameObject prevPanel = GetPrevPanel(panel);
                return new Vector3(0, prevPanel.transform.localPosition.y + (viewPortHeight ) * 3, 0);
            }
            return base.GetPanelPositionAccordingPrevOne(panel);
        }
        protected override void ResetSymbol(Image image, Item item)
        {
            // Children are destroyed first so that labels or masks from earlier spins don't pile
            // up. The color reset undoes the grey tint that DrawItemMask applies to ids 0 and 1.
            DestroyChildren(image);
            image.color = new Color(1, 1, 1, 1);
            int itemID = item.symbol.ItemID;
            image.sprite = SlotsResourcesLoader.GetSymbolSprite(itemID);
            // overrideSprite is also set because Image draws it in place of sprite whenever one is
            // assigned.
            image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(itemID);
            image.SetNativeSize();
            image.transform.localScale = new Vector3(1f, 1f, 1f);
            if (item.symbol.ItemID == BeyondOasis.BONUS_ID || item.symbol.ItemID == BeyondOasis.BONUS_ID_2) {
                DrawBonusFeature(image);
            } else
            {
                DrawItemMask(item, image);

            }
        }
        private void DestroyChildren(Image image) {
            // Unity's Destroy takes effect at the end of the frame, so the old children still
            // exist while the new label is being created.
            Transform[] children = TranformHelper.FindChildrenNotItSelf(image.transform, false);
            if (children != null && children.Length != 0)
            {
                for (int i = 0; i < children.Length; i++)
                {
                    Destroy(children[i].gameObject);
                }
            }

        }

        private void DrawBonusFeature(Image image) {
            string[] num = { "mini", "minor", "major" };
            // A roll under 30 out of 100 picks a random jackpot tier. Otherwise the label is 1 to
            // 4 times the total bet, because the upper bound of the int Random.Range is exclusive.
            float value = UnityEngine.Random.Range(0f, 100f);
            if (value < 30f)
            {
                string jack_type = num[UnityEngine.Random.Range(0, num.Length)];
                BeyondOasis.CreateBuonusCoinsAndJackpot("JACKPOT", jack_type, image.transform, current_pos.Column);
            }
            else
            {
                long new_value = UnityEngine.Random.Range(1, 5) * ThemeSession.Instance.TotalBets;
                BeyondOasis.CreateBuonusCoinsAndJackpot("TOTAL_BET", new_value.ToString(), image.transform, current_pos.Column);
            }
        }

        private void DrawItemMask(Item item, Image image) {
            // Symbols other than ScatterId (0) and NvId (1) get a black mask image as a child,
            // while those two ids are dimmed to 30% grey. Unlike the classic unit, this happens
            // whether or not isRespin is set.
            if (item.symbol.ItemID != ScatterId && item.symbol.ItemID != NvId)
            {
                Image mask_image = BeyondOasis.CreateImage("item_mask", image.transform, Vector3.zero, EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "__base__black");
            }
            else if(item.symbol.ItemID == NvId || item.symbol.ItemID == ScatterId)
            {
                image.color = new Color(0.3f, 0.3f, 0.3f);
            }
        }
        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, ItemImage symbol)
        {
            FeatureBonus((BeyondOasisSpinResult)spinResult,symbol);
            base.DoSomeThingWithResultSymbols(spinResult, symbol);
        }
        private void FeatureBonus(BeyondOasisSpinResult spinResult, ItemImage symbol) {
            // The method exits when the result has no bonus or this cell is not a bonus symbol,
            // and the random placeholder label then stays.
            if (spinResult.Bonus_Count == 0)
            {
                return;
            }
            if (symbol.Item.symbol.ItemID != BeyondOasis.BONUS_ID && symbol.Item.symbol.ItemID != BeyondOasis.BONUS_ID_2)
            {
                return;
            }
            // The feature is looked up by this cell's own position, since a grid unit holds a
            // single symbol.
            BeyondOasisBonusFeature featureBonus = spinResult.GetBounsFeature(current_pos);
            DestroyChildrenInItemImage(symbol);
            symbol.Image.color = new Color(1, 1, 1, 1);
            Debug.Log("itemimage:"+ symbol.Image.transform);
            Debug.Log("featureBonus:"+ featureBonus.type);
            BeyondOasis.CreateBuonusCoinsAndJackpot(featureBonus.type, featureBonus.reward, symbol.Image.transform, current_pos.Column);
        }

        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            // Symbols with ids 2 and 14 are gathered after the base stop handling. The sound plays
            // only if any are found, but FixedElectrc is called either way.
            List<ItemImage> fixeds = new List<ItemImage>();
            fixeds.AddRange(FindItemImageList(2));
            fixeds.AddRange(FindItemImageList(14));
            if (fixeds.Count != 0) {
                SlotsSoundPlayer.Instance.Play("lightning_frame");
            }
            BeyondOasis.instance.FixedElectrc(fixeds);
        }

        /// <summary>
        /// Left empty so that no appear animation plays for this cell.
        /// </summary>
        protected override void PlayAppearAnimation()
        {
        }
    }
}
