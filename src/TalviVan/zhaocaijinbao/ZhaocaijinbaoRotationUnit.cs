/*
 * Theme reel unit whose extra behaviour applies only to the unit whose current_column is 0. When
 * results are placed, it adds a multiplier badge image to each symbol listed in the spin result's
 * multiplierlist. When that reel stops with a non-empty multiplierlist, it asks the Zhaocaijinbao
 * component on an ancestor to start its coin-flight effect. The other overrides only pass through
 * to the base.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoRotationUnit : ClassicRotationUnit
    {
        public ZhaocaijinbaoRotationUnit() : base() { }

        protected override void OnStarted()
        {
            base.OnStarted();
        }

        protected override bool IsSpecialItem(int itemId)
        {
            return base.IsSpecialItem(itemId);
        }

        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            // Only column 0 stopping can start the coin flight, and results with no multipliers
            // skip it.
            if (current_column == 0)
            {
                ZhaocaijinbaoSpinResult spinresult = (ZhaocaijinbaoSpinResult)result;
                if (spinresult.multiplierlist.Count != 0)
                {
                    Zhaocaijinbao zhaocai = GetComponentInParent<Zhaocaijinbao>();
                    zhaocai.StartFlyCoin(result);
                }
                return;
            }
        }

        protected override void Ani_SpecialItemsWhenVisible(List<Item> itemList)
        {
            base.Ani_SpecialItemsWhenVisible(itemList);
        }

        /// <summary>
        /// Keys index into symbolList and values choose the sprite. For example, the pair (2, 5)
        /// puts "zhaocaijinbao_mul_5" on symbol 2 of column 0 and names the image "mul_5".
        /// </summary>
        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            if(current_column != 0)
            {
                return;
            }
            ZhaocaijinbaoSpinResult result = (ZhaocaijinbaoSpinResult)spinResult;
            foreach(KeyValuePair<int,int> pair in result.multiplierlist)
            {
                Image multiplier = GameObject.Instantiate(SlotsPrefabs.image, symbolList[pair.Key].Image.transform);
                multiplier.sprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/base/zhaocaijinbao_mul_" + pair.Value);
                multiplier.SetNativeSize();
                // Fixed offset inside the symbol image where the badge sits.
                multiplier.transform.localPosition = new Vector2(49.5f, -50.4f);
                multiplier.name = "mul_" + pair.Value;
            }
        }

    }
}
