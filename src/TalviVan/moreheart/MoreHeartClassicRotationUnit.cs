/*
 * Drives one classic reel column of this theme. It builds the column's symbol images, puts
 * bet-value text or jackpot badges on bonus symbols, and picks the land sound. When a column is
 * created, bonus symbols get random placeholder overlays. When the result arrives,
 * DoSomeThingWithResultSymbols replaces those overlays with the server's Bonus_Feature values for
 * positions in current_column. In free spins, columns 1 to 3 each keep a single symbol and column
 * 2 uses the big sprite set, so most methods branch on IsFreeSpin and current_column.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Linq;

namespace TalviVan.moreheart
{
    public class MoreHeartClassicRotationUnit : ClassicRotationUnit
    {
        /// <summary>
        /// Symbol IDs that get overlays: 2 gets a bet-value text and 11 gets a jackpot badge. The
        /// grid unit swaps these same IDs for 24 and 25.
        /// </summary>
        protected int bonus = 2;
        protected int bonus_1 = 11;

        /// <summary>
        /// In free spins, columns 1, 2 and 3 keep only itemList[0], so the incoming list must not
        /// be empty there. ReservedSize is chosen per column before the base call builds the group.
        /// </summary>
        protected override List<ItemImage> CreateSymbolGroup(GameObject panel, List<Item> itemList)
        { 
            if (ThemeSession.Instance.IsFreeSpin())
            {
                if (current_column == 2)
                {
                    ReservedSize = 1000;
                    itemList = new List<Item>() { itemList[0] };
                }
                else if (current_column == 1 || current_column == 3)
                {
                    // This is the negative of the configured item width, used for free-spin
                    // columns 1 and 3.
                    ReservedSize = -(int)ThemeConfigPool.GetCurrentConfig().rotation.Item_width;
                    itemList = new List<Item>() { itemList[0] };
                }
                else
                {
                    ReservedSize = 100;
                }
            }
            else
            {
                ReservedSize = 100;
            }
            List<ItemImage> symbols = base.CreateSymbolGroup(panel, itemList);


            // Every created image is passed on, and CreateSymbolUp returns early for IDs other
            // than bonus and bonus_1.
            foreach (var symbol in symbols)
            {
                CreateSymbolUp(symbol.Image, symbol.Item.symbol.ItemID);
            }
            return symbols;
        }

        /// <summary>
        /// Adds a placeholder overlay while the reel spins, before any result is known. The real
        /// values are applied later by CreateBuonus_Up.
        /// </summary>
        protected virtual void CreateSymbolUp(Image image, int item_id)
        {
            if (item_id != bonus && item_id != bonus_1)
            {
                return;
            }
            string image_prefix;
            Transform tf = image.transform;

            image_prefix = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + EvleRio.ThemeManager.GetInstance().GetThemeName().ToLower() + "_";

            if (item_id == bonus)
            {
                // Random.Range with int bounds excludes the upper bound, so the multiplier is 1 or
                // 2. With TotalBets 500, the text shows 500 or 1000, formatted by GetBet.
                long TotalBets = ThemeSession.Instance.TotalBets * UnityEngine.Random.Range(1, 3);
                CreateText("bonus_TOTALBET_", tf, new UnityEngine.Vector3(0, 42, 0), TotalBets.ToString());          
            }
            if (item_id == bonus_1)
            {
                CreateImage("bonus_JACKPOT_", tf, new UnityEngine.Vector3(0, 5, 0), image_prefix + "mini");
            }

        }

        /// <summary>
        /// In free spins, columns 1 and 3 skip the feature overlays and run only the base step;
        /// every other column gets them. The cast assumes the theme's results are
        /// MoreHeartSpinResult.
        /// </summary>
        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                if (current_column == 1 || current_column == 3)
                {
                    base.DoSomeThingWithResultSymbols(spinResult, symbolList);
                    return;
                }
            }

            CreateFeatureBonus((MoreHeartSpinResult)spinResult, symbolList);

            base.DoSomeThingWithResultSymbols(spinResult, symbolList);
        }

        /// <summary>
        /// Applies each Bonus_Feature whose column equals current_column. A Bonus_Count of 0 skips
        /// the loop entirely.
        /// </summary>
        private void CreateFeatureBonus(MoreHeartSpinResult spinResult, List<ItemImage> symbolList)
        {
            if (spinResult.Bonus_Count == 0)
            {
                return;
            }

            var features = spinResult.Bonus_Feature;

            foreach (var feature in features)
            {
                var row = feature.position.Row;
                var col = feature.position.Column;
                var type = feature.type;
                var coin = feature.coins;

                if (col != current_column)
                {
                    continue;
                }

                // The feature row is used directly as an index into symbolList, so the list order
                // has to match the rows.
                CreateBuonus_Up(symbolList, row, type, coin);

            }
        }

        /// <summary>
        /// Replaces the placeholder on one symbol with the server value. Existing Text children are
        /// destroyed first and CreateImage removes other child images, so the random placeholder
        /// does not remain beside the real value.
        /// </summary>
        private void CreateBuonus_Up(List<ItemImage> symbolList, int row, string featureType, string featureStr)
        {
            string image_prefix;
            Transform tf = symbolList[row].Image.transform;

            if (ThemeSession.Instance.IsFreeSpin() && current_column == 2)
            {
                // Free-spin column 2 holds the single merged symbol, so it loads from the _big_
                // sprite set.
                image_prefix = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + EvleRio.ThemeManager.GetInstance().GetThemeName().ToLower() + "_big_";
            }
            else
            {
                image_prefix = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + EvleRio.ThemeManager.GetInstance().GetThemeName().ToLower() + "_";
            }

            var texts = tf.GetComponentsInChildren<Text>();
            foreach (var text in texts)
            {
                Destroy(text.gameObject);
            }

            if (featureType == "JACKPOT")
            {
                // featureStr names the jackpot and is lower-cased into the sprite name. For
                // example, MINOR loads .../symbol/<theme>_minor, or <theme>_big_minor in free-spin
                // column 2.
                CreateImage("bonus_JACKPOT_" + featureStr, tf, new UnityEngine.Vector3(0, 5, 0), image_prefix + featureStr.ToLower());
            }
            else if (featureType == "TOTAL_BET")
            {
                // For TOTAL_BET, featureStr is a coin amount. GetBet parses it with long.Parse,
                // which throws on non-numeric text.
                Text bet = CreateText("bonus_TOTALBET_" + featureStr, tf, new UnityEngine.Vector3(0, 42, 0), featureStr);

                if (ThemeSession.Instance.IsFreeSpin() && current_column == 2)
                {
                    // Text on the merged free-spin symbol is scaled by 3, so a localScale of 1
                    // becomes 3.
                    bet.transform.localScale *= 3;
                }
            }
            else
            {
                Debug.LogError("featureType Not Define");
            }

        }

        /// <summary>
        /// Clears the target's child images before adding the new one. GetComponentsInChildren also
        /// returns tf's own Image, and the comparison keeps it so the symbol itself survives.
        /// </summary>
        protected Image CreateImage(string name, Transform tf, UnityEngine.Vector3 pos, string spritePath)
        {
            var images = tf.GetComponentsInChildren<Image>();
            foreach (var img in images)
            {
                if (img != tf.GetComponent<Image>())
                {
                    Destroy(img.gameObject);
                }
            }

            Image image = Instantiate(SlotsPrefabs.image, tf);
            (image.GetComponent<RectTransform>()).localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.transform.localPosition = new UnityEngine.Vector3(0, 10, 0);
            image.SetNativeSize();

            return image;
        }

        protected Text CreateText(string name, Transform tf, UnityEngine.Vector3 pos, string featureStr)
        {

            // The text prefab is looked up on each call from the theme's resource name followed by
            // __prefabs__bonustext.
            GameObject tg = SlotsResourcesLoader.GetGameObject(string.Format("{0}__prefabs__bonustext", EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()));
            var text = Instantiate(tg, tf).GetComponent<Text>();
            text.name = name;
            text.text = GetBet(featureStr);
            text.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);

            return text;
        }

        private string GetBet(string featureStr)
        {
            long bet = long.Parse(featureStr);
            return Painter.FormatDigit(bet);
        }

        /// <summary>
        /// Each non-null panel has its image children destroyed and is refilled with a random
        /// symbol group. Null entries in RotationCells are skipped.
        /// </summary>
        public override void ReCreateSymbol()
        {
            foreach (GameObject panel in RotationCells)
            {
                if (panel == null)
                {
                    continue;
                }
                DestroyPanelImageChild(panel.transform);
                CreateRandomSymbolGroup(panel);
            }

        }

        protected virtual List<int> GetBonusIds()
        {
            return new List<int> { 11, 23, 2, 14 };
        }

        /// <summary>
        /// Keeps any sound the base chose and otherwise falls back to bonus_land when this column
        /// holds a bonus ID. During a respin, the fallback applies only if a bonus in this column
        /// is not already in the play bar's BonusList. For example, with a held bonus at row 0 and
        /// a new one at row 2, row 2 is missing from the list, so the sound is set.
        /// </summary>
        protected override string GetLandSound(SpinResult spinResult)
        {
            string sound = base.GetLandSound(spinResult);
            foreach (int id in GetBonusIds())
            {
                if (spinResult.IsHaveItemInColumn(current_column, id))
                {
                    if (ThemeSession.Instance.IsInRespin())
                    {
                        var feildIndex = ItemImageToPosition(MoreHeartPlayBarUIController.Instance.BonusList);
                        var spinIndex = FindItemPositionsInCol(spinResult, id);
                        foreach (var item in spinIndex)
                        {
                            if (!feildIndex.Contains(item))
                            {
                                sound = sound ?? "bonus_land";
                            }
                        }
                    }
                    else
                    {
                        sound = sound ?? "bonus_land";
                    }
                }
            }
            return sound;
        }

        /// <summary>
        /// Converts the held bonus images into column/row positions so they can be compared with
        /// the result's positions.
        /// </summary>
        private List<Position> ItemImageToPosition(List<ItemImage> itemImages)
        {
            List<Position> positions = new List<Position>();
            foreach (var itemImage in itemImages)
            {
                positions.Add(new Position(itemImage.Column, itemImage.Row));
            }
            return positions;
        }

        /// <summary>
        /// Keeps only the result positions of bonusid that lie in this unit's column.
        /// </summary>
        private List<Position> FindItemPositionsInCol(SpinResult spinResult, int bonusid)
        {
            var positions = new List<Position>();
            foreach (var pos in spinResult.FindItemPositions(bonusid))
            {
                if (pos.Column == current_column)
                {
                    positions.Add(pos);
                }
            }
            return positions;
        }
    }
}
