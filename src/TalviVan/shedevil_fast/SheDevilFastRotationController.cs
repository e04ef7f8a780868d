using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// The classic reels plus the fast-cash reel: one more column after the last ("col_5" on five
    /// columns, the column SheDevilFastRotationUnitHelper speeds up on a fast-money hit), sized and
    /// placed from the theme's fastcash config and grouped by rotation.panel_groups like the others.
    /// </summary>
    public class SheDevilFastRotationController : ClassicRotationController
    {
        public override void DrawPanelContainers(int colNum, int rows)
        {
            base.DrawPanelContainers(colNum, rows);
            Fastcash fastcash = ThemeConfigPool.GetCurrentConfig().fastcash;
            GameObject container = GameObject.Instantiate(SlotsPrefabs.ColumnContainer, this.transform);
            container.GetComponent<RectTransform>().sizeDelta = new Vector2(fastcash.view_weight, fastcash.view_height * 3);
            // As the other containers: three views tall and raised by one view, so its bottom third
            // is the visible window; the window is moved by the offset in item sizes.
            container.transform.localPosition = new Vector3(fastcash.offset_x * GetItemWidth(),
                fastcash.offset_y * GetItemHeigth() + fastcash.view_height, 0);
            container.name = "col_" + colNum;
            SheDevilFastCashRotationUnit unit = container.AddComponent<SheDevilFastCashRotationUnit>();
            unit.current_column = colNum;
            unit.Init();
        }
    }
}
