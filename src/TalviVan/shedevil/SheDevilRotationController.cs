/*
 * Publishes the most recently awakened controller as a static instance and gathers fire-animation
 * item images from each column's unit into one list, ordered by column.
 */
using System.Collections.Generic;

namespace TalviVan.shedevil
{
    public class SheDevilRotationController : ClassicRotationController
    {
        public static SheDevilRotationController Instance;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public List<ItemImage> GetItemImageFire()
        {
            List<ItemImage> list = new List<ItemImage>();
            // The column count is reread from the current theme config on every loop test.
            for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++)
            {
                // Each unit must be a SheDevilRotationUnit; otherwise the as-cast yields null
                // before GetFireAni is called.
                SheDevilRotationUnit unit = GetRotationUnit(i) as SheDevilRotationUnit;
                foreach (ItemImage ite in unit.GetFireAni())
                {
                    list.Add(ite);
                }
            }
            return list;
        }
    }
}
