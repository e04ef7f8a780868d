/*
 * On returning to the normal scene, after the base switch, gives every reel symbol with id 0 the
 * theme's bigkangaroo_00 sprite through overrideSprite. Any exception raised during that swap is
 * logged instead of propagating.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.bigkangaroo
{
    public class BigKangarooFreeUILogicController : FreeUILogicController
    {
        private float curRepeatWins = 0f;
        public static bool isFrist = false;
        private List<float> retriggerArray = new List<float>();

        public override void SwitchNormalScene()
        {
            base.SwitchNormalScene();
            try
            {
                List<ItemImage> itemId0List = RotationController.Instance.FindItemImageList(0);
                foreach (ItemImage item in itemId0List)
                {
                    // overrideSprite is drawn in place of sprite without replacing the sprite
                    // itself.
                    item.Image.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/bigkangaroo_00");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e); 
            }
        }
    }
}
