/*
 * Lays out the reel column containers for a classic slot panel, with a separate layout while the
 * theme session is in free spins. DrawPanelContainers sizes this panel to the viewport and then
 * picks a layout. Both layouts instantiate one ColumnContainer prefab per column under this
 * transform, attach the default rotation unit and call Init on it. The free-spin layout spaces
 * columns two item slots apart and gives column 1 its own size, while the normal layout packs
 * columns one slot apart.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisClassicRotationController : ClassicRotationController
    {
        /// <summary>
        /// Overwritten in Awake by each instance that wakes, and null until one has run Awake.
        /// </summary>
        public static BeyondOasisClassicRotationController Instance;                      

        public BeyondOasisClassicRotationController() : base()
        {
                  
        }

        protected override void Awake()
        {
            base.Awake();
            // Assigned after base.Awake, so the static reference is published only once the base
            // setup has run.
            Instance = this;

        }

        public override void DrawPanelContainers(int colNum, int rows)
        {
            Debug.Log("重画containers:  colnum:" + colNum + "    rows:" + rows);
            RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
            // The panel is sized before any column is placed, and column positions use the same
            // viewport width.
            rectTransform.sizeDelta = new Vector2(ViewportHelper.GetViewPortWidth(), ViewportHelper.GetViewPortHeight());
            
            if (ThemeSession.Instance.IsFreeSpin())
            {
                DrawFreeContainer(colNum, rows);
            }
            else
            {
                DrawNormalContrainer(colNum, rows);
            }
           
        }

        private void DrawFreeContainer(int colNum, int rows)
        {
            Debug.Log("DrawFreeContainer:   colNum:" + colNum + "   rows:" + rows);
            float argTotalWidth = ViewportHelper.GetViewPortWidth();
            float argTotalHeigh = ViewportHelper.GetViewPortHeight();
            float itemWidth = ViewportHelper.GetItemWidth();

            for (int i = 0; i < colNum; i++)
            {
                GameObject columnContainer = GameObject.Instantiate(SlotsPrefabs.ColumnContainer, transform);
                if (i == 1)
                {
                    // Column 1 takes its size from the theme config, three item widths by three
                    // viewport heights, instead of the viewport helper values used for the other
                    // columns.
                    columnContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(ThemeConfigPool.GetCurrentConfig().rotation.Item_width * 3f, ThemeConfigPool.GetCurrentConfig().UI.view_ports.Height * 3f);

                }
                else
                {
                    columnContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(argTotalWidth, 3 * argTotalHeigh);
                }
                
                // Each column sits two item slots further right. With viewport width 600, item
                // width 200 and a zero separator, columns 0, 1 and 2 land at x = -200, 200 and
                // 600, all one viewport height above centre.
                columnContainer.transform.localPosition = new Vector3(-argTotalWidth / 2f + itemWidth / 2 + i * 2 * itemWidth + i * 2 * GetColumnSeparatorWidth(),argTotalHeigh, 0);
                columnContainer.name = "col_" + i;
                columnContainer.AddComponent(SlotsClasses.GetDefault().GetClassicRotationUnit());
                // The column index is assigned before Init runs on the new unit.
                columnContainer.GetComponent<ClassicRotationUnit>().current_column = i;
                columnContainer.GetComponent<ClassicRotationUnit>().Init();
            }

        }

        private void DrawNormalContrainer(int colNum, int rows)
        {
            Debug.Log("DrawNormalContrainer:   colNum:" + colNum + "   rows:" + rows);
            float argTotalWidth = ViewportHelper.GetViewPortWidth();
            float argTotalHeigh = ViewportHelper.GetViewPortHeight();
            float itemWidth = ViewportHelper.GetItemWidth();

            for (int i = 0; i < colNum; i++)
            {
                GameObject columnContainer = GameObject.Instantiate(SlotsPrefabs.ColumnContainer, transform);
                columnContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(argTotalWidth, 3 * argTotalHeigh);
                // Columns sit one item slot apart. With viewport width 600, item width 200 and a
                // zero separator, columns 0, 1 and 2 land at x = -200, 0 and 200.
                columnContainer.transform.localPosition = new Vector3(-argTotalWidth / 2f + itemWidth / 2 + i * itemWidth + i * GetColumnSeparatorWidth(), (argTotalHeigh ), 0);
                columnContainer.name = "col_" + i;
                columnContainer.AddComponent(SlotsClasses.GetDefault().GetClassicRotationUnit());
                columnContainer.GetComponent<ClassicRotationUnit>().current_column = i;
                columnContainer.GetComponent<ClassicRotationUnit>().Init();
            }

        }



    }
}
