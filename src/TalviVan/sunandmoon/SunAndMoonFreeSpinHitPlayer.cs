/*
 * Free-spin hit player for the sun and moon theme. It animates the scatter and symbol 1 images in
 * a run of consecutive columns starting at column 0.
 */
using System.Collections.Generic;

namespace TalviVan.sunandmoon
{
    /// <summary>
    /// 中免费图标播放器, 当入选择的图标动画
    /// </summary>
    public class SunAndMoonFreeSpinHitPlayer : FreeSpinHitPlayer
    {
        protected override List<ItemImage> GetAnimationImagesAdjacent()
        {
            List<ItemImage> list = new List<ItemImage>();

            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                // The run stops at the first column with neither SCATTER_ID nor symbol 1. Example:
                // matches in columns 0, 1 and 3 animate only columns 0 and 1.
                if (!spinResult.IsHaveItemInColumn(i, SCATTER_ID) && !spinResult.IsHaveItemInColumn(i, 1))
                {
                    break;
                }

                // The row count comes from the result's item list for that column, while the
                // images come from the rotation controller at the same column and row.
                for (int j = 0; j < spinResult.GetItemList(i).Count; j++)
                {
                    ItemImage itemImage = RotationController.Instance.GetItemImage(i, j);
                    int itemId = itemImage.Item.symbol.ItemID;
                    if (itemId == SCATTER_ID || itemId == 1)
                    {
                        list.Add(RotationController.Instance.GetItemImage(i, j));
                    }
                }

            }

            return list;
        }
    }
}
