/*
 * After the base result animation finishes, gives every reel symbol with id 0 the theme's
 * bigkangaroo_00 sprite through overrideSprite, which Image draws in place of the assigned sprite.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalviVan.bigkangaroo
{
    public class BigKangarooNormalUILogicController : NormalUILogicController
    {
        protected override void OnResultAnimationFinished(SpinResult result)
        {
            base.OnResultAnimationFinished(result);
            List<ItemImage> itemId0List = RotationController.Instance.FindItemImageList(0);
            foreach (ItemImage item in itemId0List)
            {
                item.Image.overrideSprite = SlotsResourcesLoader.GetSprite(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/bigkangaroo_00");
            }
        }
    }
    
}
