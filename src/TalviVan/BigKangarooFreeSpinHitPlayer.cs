/*
 * Chooses the symbol images with id 1 on the reels as the images the free-spin hit presentation
 * animates, overriding the base selection.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得任意免费次数的演示
/// </summary>
namespace TalviVan
{
    public class BigKangarooFreeSpinHitPlayer : FreeSpinHitPlayer
    {
        protected override List<ItemImage> GetAnimationImagesAnyPostions()
        {
            int id = 1;
            return RotationController.Instance.FindItemImageList(id);
        }
    }

}
