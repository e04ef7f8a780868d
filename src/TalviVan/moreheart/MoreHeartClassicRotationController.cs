/*
 * Builds the reel column containers for a slot view: it sizes its own canvas to the viewport, then
 * creates one column container per column and gives each a ClassicRotationUnit that is told its
 * column index and initialised. The free-spin state, read when drawing, picks between two layouts.
 * In the free-spin layout, columns 1 and 3 are hidden and column 2 is enlarged. Item positions in
 * column 2 also come from row 1 whatever row is asked. A static Instance holds the most recently
 * awakened controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart {
    public class MoreHeartClassicRotationController : ClassicRotationController {

        public static MoreHeartClassicRotationController Instance;

        protected override void Awake()
        {
            base.Awake();
            // Assigned after base.Awake, so the base setup runs first; a later controller's Awake
            // overwrites this reference.
            Instance = this;
        }

        public override void DrawPanelContainers(int colNum, int rows)
        {
            RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();

            // resize canvas
            rectTransform.sizeDelta = new Vector2(
                ViewportHelper.GetViewPortWidth(),
                ViewportHelper.GetViewPortHeight()
                );


            if (ThemeSession.Instance.IsFreeSpin())
            {
                DrawFreeContainer(colNum, rows);
            }
            else
            {
                DrawNormalContrainer(colNum, rows);
            }

        }

        /// <summary>
        /// Free-spin layout: a five-column board shows only columns 0, 2 and 4, with column 2
        /// standing in as the bonus column.
        /// </summary>
        private void DrawFreeContainer(int colNum, int rows)
        {

            float width = ViewportHelper.GetViewPortWidth();
            float height = ViewportHelper.GetViewPortHeight();


            for (int i = 0; i < colNum; i++)
            {
                GameObject container = GameObject.Instantiate(SlotsPrefabs.ColumnContainer, this.transform);

                container.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height * 3);
                // Each container sits one viewport height above the canvas origin, at the x centre
                // of its column's row 0.
                container.transform.localPosition = new Vector3(GetItemCenterPosition(i, 0).x, height, 0);
                container.name = "col_" + i;

                if ((i == 1) || (i == 3))
                {
                    // Zero scale hides columns 1 and 3, but they still receive and initialise a
                    // rotation unit below.
                    container.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                }
                // bonus col
                else if (i == 2)
                {

                    // make bonus column much larger and much higher
                    container.GetComponent<RectTransform>().sizeDelta = new Vector2(
                        ThemeConfigPool.GetCurrentConfig().rotation.Item_width * 3,
                        ThemeConfigPool.GetCurrentConfig().UI.view_ports.Height * 3
                   );

                    if (container.GetComponent<RectTransform>().localPosition.y == 0)
                    {
                        container.GetComponent<RectTransform>().localPosition += new Vector3(0,
                            ThemeConfigPool.GetCurrentConfig().UI.view_ports.Height, 0
                            );
                    }
                }

                // The component type comes from SlotsClasses; the
                // GetComponent<ClassicRotationUnit> calls that follow find it only if that type is
                // or derives from ClassicRotationUnit.
                container.AddComponent(SlotsClasses.GetDefault().GetClassicRotationUnit());
                // current_column is assigned before Init is called.
                container.GetComponent<ClassicRotationUnit>().current_column = i;
                container.GetComponent<ClassicRotationUnit>().Init();
            }
        }

        /// <summary>
        /// Normal layout: every column gets the same size and placement, with no hidden or enlarged
        /// columns.
        /// </summary>
        private void DrawNormalContrainer(int colNum, int rows)
        {
            float width = ViewportHelper.GetViewPortWidth();
            float height = ViewportHelper.GetViewPortHeight();

            for (int i = 0; i < colNum; i++)
            {
                GameObject container = GameObject.Instantiate(SlotsPrefabs.ColumnContainer, this.transform);

                container.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height * 3);
                container.transform.localPosition = new Vector3(GetItemCenterPosition(i, 0).x, height, 0);
                container.name = "col_" + i;

                container.AddComponent(SlotsClasses.GetDefault().GetClassicRotationUnit());
                container.GetComponent<ClassicRotationUnit>().current_column = i;
                container.GetComponent<ClassicRotationUnit>().Init();
            }
        }

        public override Vector3 GetItemCenterPosition(int column, int row)
        {
            // Example: during a free spin, (2, 0) and (2, 2) both return the base position of (2,
            // 1), while (1, 0) is passed through unchanged.
            if (ThemeSession.Instance.IsFreeSpin() && column == 2)
            {
                return base.GetItemCenterPosition(column, 1);
            }
            else
            {
                return base.GetItemCenterPosition(column, row);
            }

        }
    }
}
