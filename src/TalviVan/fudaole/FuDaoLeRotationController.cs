/*
 * Adds lookups for mystery and envelope item images to the classic rotation controller. Each
 * method reads the column count from the current theme config, casts each column's rotation unit
 * to FuDaoLeRotationUnit and delegates the work to it, so every unit must be of that type. The
 * static Instance is published at the end of Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.fudaole
{
    public class FuDaoLeRotationController : ClassicRotationController
    {
        /// <summary>
        /// Points to the most recently awakened controller and stays null until some Awake has run.
        /// </summary>
        public static FuDaoLeRotationController Instance;
        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public List<ItemImage> GetItemImageMystery()
        {
            List<ItemImage> itemImages = new List<ItemImage>();
            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                FuDaoLeRotationUnit fudaoleRotationUnit = (FuDaoLeRotationUnit)GetRotationUnit(i);
                // Results are appended column by column, so two columns holding 1 and 2 mystery
                // images give 3 entries, with column 0's first.
                List<ItemImage> columnItemList = fudaoleRotationUnit.GetItemImageMyster();
                foreach (var item in columnItemList)
                {
                    itemImages.Add(item);
                }
            }
            return itemImages;
        }
        public void DestroyItemImageMystery()
        {
            Debug.Log("DestroyItemImageMystery方法执行");
            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                FuDaoLeRotationUnit fudaoleRotationUnit = (FuDaoLeRotationUnit)GetRotationUnit(i);
                fudaoleRotationUnit.DestroyItemImageMystery();

            }
        }
        /// <summary>
        /// 获取神秘信封的ItemImage
        /// </summary>
        /// <param name="column">列</param>
        /// <param name="row">行</param>
        public ItemImage GetItemImageEnvelop(int column, int row)
        {
            // The column selects the unit, and the row is resolved by that unit; the result is
            // null when it finds nothing.
            FuDaoLeRotationUnit fudaoleRotationUnit = (FuDaoLeRotationUnit)GetRotationUnit(column);
            var item = fudaoleRotationUnit.GetItemImageEnvelop(row);
            if (item != null)
            {
                return item;
            }
            return null;
        }
    }
}
