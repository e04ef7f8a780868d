/*
 * Rotation unit for the fast-cash reel. Its row count, row height and view size come from the
 * theme's fastcash config. Each column is filled with random symbols 18–23, and each symbol image
 * is nested under a background image of symbol 24. When the spin hits fast money, the column
 * instead gets result_row items, and its middle entry shows the won jackpot type's symbol. That
 * item is kept for SheDevilFastcastWinPlayer. During speed-up it also starts a fire frame
 * animation and a fire particle on the play bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using PritaTra;

namespace TalviVan.shedevil_fast
{
    public class SheDevilFastCashRotationUnit : ClassicRotationUnit
    {
        protected int result_row;
        protected ItemImage fast_cash_result;
        public override void Init()
        {
            // The unit works with three rotation cells and a matching array of three item-image
            // lists.
            RotationCells = new GameObject[3];
            ItemImageListArray = new List<ItemImage>[3];
            rows = ThemeConfigPool.GetCurrentConfig().fastcash.row;
            result_row = ThemeConfigPool.GetCurrentConfig().fastcash.result_row;
            viewPortHeight = ThemeConfigPool.GetCurrentConfig().fastcash.view_height;
            CalculateX2SpeedFrameScale();
            row_Height = ThemeConfigPool.GetCurrentConfig().fastcash.row_height;
            columnPanel = SlotsPrefabs.ColumnPanel;
            InitThreeRotationCell();
            // Multiplies the base constant by 1.5 every time Init runs.
            rotationRules.X2_CONSTANT_TIME *= 1.5f;
        }
        protected override void CalculateX2SpeedFrameScale()
        {
            float view_height_wide = ThemeConfigPool.GetCurrentConfig().fastcash.view_weight;
            // Scales the speed frame by fastcash.view_weight over 251 and viewPortHeight over 679.
            // The z scale is 0.
            x2SpeedFrameScale = new Vector3(view_height_wide / 251, viewPortHeight / 679, 0);
        }
        protected override List<ItemImage> CreateSymbolGroup(GameObject panel, List<Item> itemList)
        {
            float cur_row_Height = this.row_Height;
            float y_interval = ThemeConfigPool.GetCurrentConfig().fastcash.interval_row;
            int item_num = itemList.Count;
            // Panels are a fixed 189 wide. The height follows GetPanelHeight: for example, 3
            // items, row_Height 100 and interval 10 give 3 × (100 + 20) = 360.
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(189.0f, GetPanelHeight(item_num,y_interval));


            List<ItemImage> symbols = new List<ItemImage>();

            // Existing child images are reused only when their count equals the item count;
            // otherwise all children are destroyed and rebuilt.
            bool needInstantiate = (panel.transform.childCount != itemList.Count);
            if (needInstantiate)
            {
                TranformHelper.DestroyChild(panel.transform);
            }
            // Rows are laid out from the bottom edge upward, starting from the last item. With
            // height 360, row_Height 100 and interval 10, y starts at -180, and the backgrounds
            // land at -120, 0 and 120. Each step adds 120, so the rows are centred in the panel.
            float y = -GetPanelHeight(item_num,y_interval) / 2;
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                Item item = itemList[i];
                Image image;
                if (needInstantiate)
                {
                    image = GameObject.Instantiate(SlotsPrefabs.image, panel.transform);
                    image.name = panel.name + "_item_" + i;
                }
                else
                {
                    image = panel.transform.GetChild(i).GetComponent<Image>();
                    image.transform.localRotation = Quaternion.identity;
                }
                SetImageProp(item.symbol.ItemID, image);

                // Every call adds a new background of symbol 24 and moves the symbol image under
                // it, so the symbol keeps the background's position. On reuse the row's old
                // background becomes the symbol; its old symbol child was already destroyed by
                // DestroyPanelImageChild, which every caller runs first.
                Image image1 = GameObject.Instantiate(SlotsPrefabs.image, panel.transform);
                SetImageProp(24, image1);
                image1.transform.localPosition = new Vector3(0, y + cur_row_Height / 2 + y_interval, 0);
                image.transform.SetParent(image1.transform);
                image.transform.localPosition = new Vector3(0, 0, 0);
                y = y + cur_row_Height + 2 * y_interval;

                symbols.Add(new ItemImage(item, image, GetUnitId(), i));
            }
            // symbols was filled bottom-to-top. SetZindex runs on that order, and the list is then
            // reversed so symbols[k] matches itemList[k].
            SetZindex(symbols);
            symbols.Reverse();
            int index = GetPanelIndex(panel);
            ItemImageListArray[index] = symbols;
            // Only a column of result_row items records a result item. Index 1 is the entry
            // GetColumnItems sets to the jackpot ID when result_row / 2 is 1, as with result_row
            // 3.
            if(symbols.Count == result_row)
            {
                fast_cash_result = symbols[1];
            }
            return symbols;
        }

        private float GetPanelHeight(int num,float interval)
        {
            // Each row takes its height plus one interval above and one below.
            return num * (row_Height + 2*interval);
        }
        private static void SetImageProp(int Id, Image image)
        {
            image.sprite = SlotsResourcesLoader.GetSymbolSprite(Id);
            image.color = Color.white;
            // Setting overrideSprite as well makes the image display the sprite just assigned.
            image.overrideSprite = image.sprite;
            image.SetNativeSize();
            image.transform.localScale = new Vector3(1, 1, 1);
        }
        public override void ResetResult(SpinResult result)
        {
        }

        protected override float GetOffsetRows(List<Item> itemList)
        {
            // When the column holds more items than rows, which happens for a fast-money result
            // column with result_row > rows, the offset is reduced by half a row.
            float rowOffet = itemList.Count > rows ? base.GetOffsetRows(itemList) - 0.5f : base.GetOffsetRows(itemList);
            return rowOffet;
        }

        protected override List<Item> GetColumnItems()
        {
            List<Item> items = new List<Item>();
            SheDevilFastSpinResult sheDevilSpinResult = (SheDevilFastSpinResult)_SpinResult;
            // Without a fast-money hit the column gets rows random items and ii stays 0.
            int t = rows;
            int ii =0;
            if(sheDevilSpinResult.IsHitFastMontey())
            {
                t = result_row;
                ii = GetFastMoneyId(sheDevilSpinResult);
            }
            for (int i = 0; i < t; i++)
            {
                // Unity's integer Random.Range excludes the upper bound, so the IDs are 18 to 23.
                int id = UnityEngine.Random.Range(18,24);
                // The middle entry gets the jackpot ID. For example, result_row 5 puts the jackpot
                // symbol at index 2.
                if(t == result_row && i == result_row / 2)
                {
                    id = ii;
                }
                Item item = new Item(SlotsResourcesLoader.GetSymbol(id));
                items.Add(item);
            }
            return items;
        }

        protected int GetFastMoneyId(SheDevilFastSpinResult sheDevilSpinResult)
        {
            // Maps the jackpot type name to its symbol ID (18–23). An unrecognised name falls back
            // to 18, the same as "big".
            switch(sheDevilSpinResult.fastMoney.FastMoney_type)
            {
                case "big":
                    return 18;
                case "grand":
                    return 19;
                case "major":
                    return 20;
                case "mini":
                    return 21;
                case "minor":
                    return 22;
                case "super":
                    return 23;
                default:
                    return 18;
            }
        }

        protected override string GetLandSound(SpinResult spinResult)
        {
            // This reel plays no land sound.
            return string.Empty;
        }

        public ItemImage GetFastCashItemImage()
        {
            return fast_cash_result;
        }

        protected override IEnumerator PlaySpeedUpAnimation()
        {
            // The fire starts before the base speed-up animation, and its frame animation is
            // stopped once the speed-up finishes. The particle object created in PlayFastFire is
            // not tracked here.
            ISymbolAnimation fire_ani = PlayFastFire();
            yield return base.PlaySpeedUpAnimation();
            if (fire_ani != null)
            {
                fire_ani.Stop();
            }
        }

        ISymbolAnimation PlayFastFire()
        {
            Image fire_frame = TranformHelper.FindChildByName<Image>(PlayBarUIController.Instance.basePanel, "fast_fire_frame");
            // Without a "fast_fire_frame" image on the play bar, neither the frame animation nor
            // the particle is created.
            if (fire_frame == null)
            {
                return null;
            }
            ISymbolAnimation fire_ani = SymbolAnimationBuilder.BuildFrameAnimation(fire_frame, "fire_frame_2");
            fire_ani.Play(3, 0, 1);

            Transform fire_parent = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel,"fire_parent");
            var fast_fire_prefab = SlotsResourcesLoader.GetGameObject("slots__shedevil_fast__prefabs__fash_fire");
            GameObject fast_fire = GameObject.Instantiate(fast_fire_prefab, fire_parent);
            ParticleManager.SetParticle(fast_fire, 0);
            return fire_ani;
        }
    }
}
