/*
 * Drives one cell of the grid rotation. While spinning, bonus IDs 2 and 11 are shown as 24 and 25
 * with placeholder overlays, and other symbols are dimmed. When the result arrives, a cell whose
 * current_pos matches a Bonus_Feature gets the server's bet text or jackpot badge. ReplaceItem
 * picks the symbol, ResetSymbol draws it and then calls CreateSymbolUp and DrawItemMask, and
 * DoSomeThingWithResultSymbols applies the result. The land sound depends only on this cell's own
 * symbol.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart
{
    public class MoreHeartGridRotationUnit : GridRotationUnit
    {
        protected int bonus = 24;
        protected int bonus_1 = 25;
        /// <summary>
        /// ID 0 is replaced at random: a Random.Range(0, 1f) value above 0.7 gives 24, so about 30%
        /// of such cells show 24 and the rest show 25. All other IDs stay unchanged.
        /// </summary>
        protected override void ReplaceItem(ref Item item)
        {
            //根据随机数替换某个符号
            if (item.symbol.ItemID == 2)
            {
                item = new Item(SlotsResourcesLoader.GetSymbol(bonus));
            }
            else if (item.symbol.ItemID == 11)
            {
                item = new Item(SlotsResourcesLoader.GetSymbol(bonus_1));
            }
            else if (item.symbol.ItemID == 0)
            {
                int item_id = UnityEngine.Random.Range(0, 1f) > 0.7f ? bonus : bonus_1;
                item = new Item(SlotsResourcesLoader.GetSymbol(item_id));
            }
        }

        /// <summary>
        /// Children, color, sprite and scale are reset before decorating, so an image reused from
        /// an earlier symbol keeps no old overlay, tint or scale.
        /// </summary>
        protected override void ResetSymbol(Image image, Item item)
        {
            DestroyChildren(image);
            image.color = new Color(1, 1, 1, 1);
            int item_id = item.symbol.ItemID;
            image.sprite = SlotsResourcesLoader.GetSymbolSprite(item_id);
            image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(item_id);
            image.SetNativeSize();
            image.transform.localScale = new Vector3(1, 1, 1);

            // The overlay comes first and then the mask. DrawItemMask leaves 24 and 25 at the
            // white set just above.
            CreateSymbolUp(image, item_id);

            DrawItemMask(item, image);
        }

        protected virtual void CreateSymbolUp(Image image, int item_id)
        {
            if(item_id != bonus && item_id != bonus_1)
            {
                return;
            }
            string image_prefix;
            Transform tf = image.transform;

            image_prefix = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + EvleRio.ThemeManager.GetInstance().GetThemeName().ToLower() + "_";

            if (item_id == bonus)
            {
                // The multiplier is 1 or 2, because the int upper bound of Random.Range is
                // exclusive.
                long TotalBets = ThemeSession.Instance.TotalBets * UnityEngine.Random.Range(1, 3);
                CreateText("bonus_TOTALBET_", tf, new UnityEngine.Vector3(0, 42, 0), TotalBets.ToString());
            }
            if (item_id == bonus_1)
            {
                CreateImage("bonus_JACKPOT_", tf, new UnityEngine.Vector3(0, 5, 0), image_prefix + "mini");
            }

        }

        /// <summary>
        /// Removes every child of the image, but not the image itself, so overlays from the
        /// previous symbol are cleared.
        /// </summary>
        private void DestroyChildren(Image image)
        {

            Transform[] children = TranformHelper.FindChildrenNotItSelf(image.transform, false);
            if (children == null || children.Length == 0)
            {
                return;
            }

            for (int i = 0; i < children.Length; i++)
            {
                Destroy(children[i].gameObject);
            }
        }


        /// <summary>
        /// Multiplies non-bonus sprites by 0.3 gray. IDs 24 and 25 keep full white.
        /// </summary>
        private void DrawItemMask(Item item, Image image)
        {
            if (item.symbol.ItemID == bonus || item.symbol.ItemID == bonus_1)
            {
                return;
            }
            image.color = new Color(0.300f, 0.300f, 0.300f);
        }


        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, ItemImage symbol)
        {
            CreateFeatureBonus((MoreHeartSpinResult)spinResult, symbol);

            base.DoSomeThingWithResultSymbols(spinResult, symbol);
        }

        /// <summary>
        /// Unlike the classic unit, a feature applies only when both its column and its row equal
        /// current_pos. A Bonus_Count of 0 skips them all.
        /// </summary>
        private void CreateFeatureBonus(MoreHeartSpinResult spinResult, ItemImage symbol)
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

                if (!current_pos.Equals(new Position(col, row)))
                {
                    continue;
                }

                CreateBuonus_Up(symbol, row, type, coin);

            }
        }

        private void CreateBuonus_Up(ItemImage symbol, int row, string featureType, string featureStr)
        {
            string image_prefix;
            Transform tf = symbol.Image.transform;

            // In free spins, columns 1 to 3 use the _big_ sprites and columns 0 and 4 use the
            // normal ones. Bet text is not rescaled here.
            if (ThemeSession.Instance.IsFreeSpin() && GetColumn() != 0 && GetColumn() != 4)
            {
                image_prefix = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + EvleRio.ThemeManager.GetInstance().GetThemeName().ToLower() + "_big_";
            }
            else
            {
                image_prefix = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + EvleRio.ThemeManager.GetInstance().GetThemeName().ToLower() + "_";
            }

            // Old text is removed first and CreateImage removes other child images, so the
            // placeholder does not remain beside the result value.
            var texts = tf.GetComponentsInChildren<Text>();
            foreach (var text in texts)
            {
                Destroy(text.gameObject);
            }

            if (featureType == "JACKPOT")
            {
                // The lower-cased featureStr names the jackpot sprite; for example, MAJOR loads
                // <prefix>major.
                CreateImage("bonus_JACKPOT_" + featureStr, tf, new UnityEngine.Vector3(0, 5, 0), image_prefix + featureStr.ToLower());
            }
            else if (featureType == "TOTAL_BET")
            {
                CreateText("bonus_TOTALBET_" + featureStr, tf, new UnityEngine.Vector3(0, 42, 0), featureStr);
            }
            else
            {
                Debug.LogError("featureType Not Define");
            }

        }

        private Image CreateImage(string name, Transform tf, UnityEngine.Vector3 pos, string spritePath)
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
            image.transform.localPosition = new UnityEngine.Vector3(0, 10, 0);
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();

            return image;
        }

        private Text CreateText(string name, Transform tf, UnityEngine.Vector3 pos, string featureStr)
        {
            GameObject tg = SlotsResourcesLoader.GetGameObject(string.Format("{0}__prefabs__bonustext", EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()));
            var text = Instantiate(tg, tf).GetComponent<Text>();
            text.name = name;
            text.text = GetBet(featureStr);
            text.transform.localPosition = new UnityEngine.Vector3(0, 6, 0);

            return text;
        }

        private string GetBet(string featureStr)
        {
            // long.Parse throws when featureStr is not numeric.
            long bet = long.Parse(featureStr);
            return Painter.FormatDigit(bet);
        }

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
            return new List<int> { 24, 25, 2, 11 };
        }

        /// <summary>
        /// Ignores the base sound. Returns bonus_land when the result symbol at current_pos is 24,
        /// 25, 2 or 11, and null otherwise.
        /// </summary>
        protected override string GetLandSound(SpinResult spinResult)
        {
            string sound = null;
            int id = spinResult.GetSymbol(current_pos.Column, current_pos.Row).ItemID;
            if (GetBonusIds().Contains(id))
            {
                sound = "bonus_land";
            }

            return sound;
        }
    }
}
