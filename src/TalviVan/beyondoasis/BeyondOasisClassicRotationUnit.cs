/*
 * Builds and finishes the symbols of one classic reel column for the BeyondOasis theme.
 * CreateSymbolGroup cuts the column down to its first symbol on column 1 during free spins. It
 * then gives each bonus symbol a random jackpot or coin label, and gives other symbols a mask
 * during respins. When the result arrives, DoSomeThingWithResultSymbols swaps those random labels
 * on bonus symbols for the real feature values before the base handling runs. OnStoped gathers
 * symbols with ids 2 and 14 and passes them to BeyondOasis.instance.FixedElectrc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisClassicRotationUnit : ClassicRotationUnit
    {

        private const int ScatterId = 0;
        private const int NvId = 1;
        public bool isRespin;

        protected override List<ItemImage> CreateSymbolGroup(GameObject panel, List<Item> itemList)
        {
            if (ThemeSession.Instance.IsFreeSpin() && GetColumn() == 1) {
                // Only the first item is kept, so itemList must hold at least one entry here.
                itemList = new List<Item>() { itemList[0]};
            }
            List<ItemImage> res = base.CreateSymbolGroup(panel, itemList);
            foreach (ItemImage item in res) {
                if (item.Item.symbol.ItemID == BeyondOasis.BONUS_ID || item.Item.symbol.ItemID == BeyondOasis.BONUS_ID_2)
                {
                    DrawRandomBonus(item);
                }
                else {
                    DrawItemMask(item);
                }
            }
            return res;
        }
        private void DrawItemMask(ItemImage item) {
            // Nothing is drawn while isRespin is false. In free spins, column 1 gets the theme
            // utility's mask scaled by 3, and every other case gets the black base mask at normal
            // scale.
            if (isRespin)
            {
                if (ThemeSession.Instance.IsFreeSpin() && current_column == 1)
                {
                    ImageHelper.CreateSlostImage("item_mask", item.Image.transform, Vector3.zero, LightningLinkPlayingScene.Instance.CurThemeUtility.ItemMaskPath, Vector3.one * 3);
                }
                else
                {
                    ImageHelper.CreateSlostImage("item_mask", item.Image.transform, Vector3.zero, EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "__base__black", Vector3.one);
                }
                
            }
        }

        private void DrawRandomBonus(ItemImage item) {
            string[] num = { "mini", "minor", "major" };
            // A roll under 30 out of 100 gives about a 30% chance of a random mini, minor or major
            // jackpot label. Otherwise the label is a coin value of 1 to 4 times the total bet,
            // because the int overload of Random.Range excludes its upper bound; with a bet of 500
            // that is 500, 1000, 1500 or 2000.
            float value = UnityEngine.Random.Range(0f, 100f);
            if (value < 30f)
            {
                string jack_type = num[UnityEngine.Random.Range(0, num.Length)]; 
                BeyondOasis.CreateBuonusCoinsAndJackpot("JACKPOT", jack_type, item.Image.transform, current_column);
            }
            else
            {
                long new_value = UnityEngine.Random.Range(1, 5) * ThemeSession.Instance.TotalBets;
                BeyondOasis.CreateBuonusCoinsAndJackpot("TOTAL_BET", new_value.ToString(), item.Image.transform, current_column);
            }
        }

        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            CreateFeatureBonus((BeyondOasisSpinResult)spinResult, symbolList);
            base.DoSomeThingWithResultSymbols(spinResult, symbolList);
        }

        private void CreateFeatureBonus(BeyondOasisSpinResult spinResult, List<ItemImage> symbolList)
        {
            // With no bonus in the result, the random placeholder labels from CreateSymbolGroup
            // stay as they are.
            if (spinResult.Bonus_Count == 0)
            {
                return;
            }
            for (int i = 0; i < symbolList.Count; i++)
            {
                if (symbolList[i].Item.symbol.ItemID != BeyondOasis.BONUS_ID && symbolList[i].Item.symbol.ItemID != BeyondOasis.BONUS_ID_2)
                {
                    continue;
                }
                // The list index is used as the row, so symbolList must follow row order for the
                // lookup to find this cell's feature.
                BeyondOasisBonusFeature featureBonus = spinResult.GetBounsFeature(new Position(current_column, i));
                // The old label is removed and the tint is reset to opaque white before the real
                // label is created, so labels do not stack.
                DestroyChildrenInItemImage(symbolList[i]);
                symbolList[i].Image.color = new Color(1, 1, 1, 1);
                BeyondOasis.CreateBuonusCoinsAndJackpot(featureBonus.type, featureBonus.reward, symbolList[i].Image.transform, current_column);
            }

        }

        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            List<ItemImage> fixeds = new List<ItemImage>();
            fixeds.AddRange(FindItemImageList(2));
            fixeds.AddRange(FindItemImageList(14));
            if (fixeds.Count != 0)
            {
                SlotsSoundPlayer.Instance.Play("lightning_frame");
            }
            // FixedElectrc is called even when the list is empty; only the sound depends on a
            // match.
            BeyondOasis.instance.FixedElectrc(fixeds);
        }
        /// <summary>
        /// Left empty so that no appear animation plays for this reel.
        /// </summary>
        protected override void PlayAppearAnimation()
        {
        }
    }
}
