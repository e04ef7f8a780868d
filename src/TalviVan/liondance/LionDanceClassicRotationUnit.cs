/*
 * Drives one reel of the classic layout for this theme. When the reel's symbols are created, each
 * symbol with item ID 2 gets a random bonus label, either a jackpot tier or a multiple of the
 * total bet. When results land, bonus entries from the server whose column equals current_column
 * replace that label before the base handling runs. After the reel stops, its ID 2 images are
 * handed to LionDance.instance.FixedElectrc, and a sound plays if there are any.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 经典转轮的转轮部分.
/// </summary>
namespace TalviVan.liondance
{
    public class LionDanceClassicRotationUnit : ClassicRotationUnit
    {
        /// <summary>
        /// The base construction runs first and the returned images are then decorated in place, so
        /// the list handed back is the same one the base built.
        /// </summary>
        protected override List<ItemImage> CreateSymbolGroup(GameObject panel, List<Item> itemList)
        {
            List<ItemImage> symbolList = base.CreateSymbolGroup(panel, itemList);
            foreach (ItemImage item in symbolList)
            {
                if (item.Item.symbol.ItemID == 2)
                {
                    CreateRandomSymbolGroup(item);
                }
            }
            return symbolList;
        }

        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            // The server's bonus labels are drawn before the base logic processes the result
            // symbols.
            FeatureBonus((LionDanceSpinResult)spinResult, symbolList);
            base.DoSomeThingWithResultSymbols(spinResult, symbolList);
        }

        /// <summary>
        /// Random.Range(0, 100f) below 30 gives about a 30% chance of a jackpot tier, picked
        /// uniformly from three names because the integer Range excludes its upper bound. Otherwise
        /// the label is 1 to 4 times the total bet, so a TotalBets of 500 gives 500, 1000, 1500 or
        /// 2000.
        /// </summary>
        private void CreateRandomSymbolGroup(ItemImage item)
        {
            string[] str = new string[] { "mini", "minor", "major" };
            var i = UnityEngine.Random.Range(0, 100f);
            if (i < 30f)
            {
                string s = str[UnityEngine.Random.Range(0, str.Length)];
                Debug.Log("item:"+item.Image);
                Debug.Log(" LionDance.instance:"+LionDance.instance);
                LionDance.CreateBuonus_Up("JACKPOT", s, item.Image.transform);
            }
            else
            {
                long count = UnityEngine.Random.Range(1, 5) * ThemeSession.Instance.TotalBets;
                LionDance.CreateBuonus_Up("TOTAL_BET", count.ToString(), item.Image.transform);
            }
        }

        /// <summary>
        /// Returns at once when Bonus_Count is 0, even if Bonus_Feature has entries. Each feature
        /// whose col matches this reel is placed into symbolList by its row index, so that row must
        /// lie inside the list.
        /// </summary>
        private void FeatureBonus(LionDanceSpinResult spinResult, List<ItemImage> symbolList)
        {
            if (spinResult.Bonus_Count == 0)
            {
                return;
            }

            List<TalviVan.beyondoasis.BeyondOasisBonusFeature> Bonus_Feature = spinResult.Bonus_Feature;
            foreach (TalviVan.beyondoasis.BeyondOasisBonusFeature item in Bonus_Feature)
            {
                int row = item.row;
                int col = item.col;
                string type = item.type;
                string reward = item.reward;
                if (col != current_column)
                {
                    continue;
                }

                Transform imageTransform = symbolList[row].Image.transform;
                // The image's first child is destroyed before the server's bonus is drawn in its
                // place.
                Transform symbol = imageTransform.transform.GetChild(0);
                if (symbol != null)
                {
                    UnityEngine.Object.Destroy(symbol.gameObject);
                }

                LionDance.CreateBuonus_Up(type, reward, imageTransform);
            }
        }

        /// <summary>
        /// The images with item ID 2 are collected after the base stop handling. FixedElectrc
        /// always receives the list, even when it is empty, while the sound plays only when the
        /// list has at least one image.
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

            LionDance.instance.FixedElectrc(itemImages);
        }
    }
}
