/*
 * Builds the symbol cells of a grid slot panel, using a free-spin layout when the theme session is
 * in free spins and the base class layout otherwise. In free spins one ColumnContainer parent is
 * created at viewport size. Each cell is a Viewport prefab placed under that parent, and column 1
 * is reduced to one triple-size cell at the centre. SetSymbolView gives every free-spin cell its
 * size, position, name and grid rotation unit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.beyondoasis 
{
    public class BeyondOasisGridRotationController : GridRotationController
    {
        /// <summary>
        /// Overwritten in Awake after base.Awake by each instance that wakes, and null until one
        /// has.
        /// </summary>
        public static BeyondOasisGridRotationController instance;

        public BeyondOasisGridRotationController() : base()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            instance = this;
        }

        public override void DrawGridPanelContainers(int colNum, int rows)
        {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                DrawFreeGridPanelContainers(colNum,rows);
            }
            else
            {
                base.DrawGridPanelContainers(colNum, rows);
            }

            

        }

        private void DrawFreeGridPanelContainers(int colNum, int rows)
        {
            RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(ViewportHelper.GetViewPortWidth(), ViewportHelper.GetViewPortHeight());

            // This parent has to exist before any cell is made, because CreateFreeSymbolCell
            // parents every cell to it.
            symbol_rotation_parent = GameObject.Instantiate(SlotsPrefabs.ColumnContainer, this.transform) as GameObject;
            symbol_rotation_parent.GetComponent<RectTransform>().sizeDelta = new Vector2(ViewportHelper.GetViewPortWidth(), ViewportHelper.GetViewPortHeight());
            symbol_rotation_parent.name = "symbol_rotation";
            
            // The loop runs over the configured column count, not colNum. Column 1 gets one cell
            // at row 0, and every other column gets rows cells.
            for (int col = 0; col < ThemeConfigPool.GetCurrentConfig().Columns; col++)
            {
                if (col == 1)
                {
                    // The session is still in free spins here, so CreateSymbolCell routes to
                    // CreateFreeSymbolCell.
                    GameObject symbol_View =  CreateSymbolCell(col, 0);
                    continue;
                }
                
                for (int row = 0; row < rows; row++)
                {
                    GameObject symbol_View = CreateSymbolCell(col, row);
                }
            }
        }

        protected override GameObject CreateSymbolCell(int col, int row)
        {
            if (ThemeSession.Instance.IsFreeSpin())
            {
                return CreateFreeSymbolCell(col, row);
            }

            return base.CreateSymbolCell(col,row);
        }

        private GameObject CreateFreeSymbolCell(int col, int row)
        {
            GameObject symbol_view = GameObject.Instantiate(SlotsPrefabs.Viewport, symbol_rotation_parent.transform) as GameObject;
            // Columns step two cell widths apart and rows step one cell height down from the top.
            // With a 600 by 600 view port, 200 by 200 cells and zero separators, col 0 row 1 lands
            // at x = -200, y = 0.
            Vector3 __position = new Vector3(-ThemeConfigPool.GetCurrentConfig().UI.view_ports.Width / 2f + sy_view_width / 2f + col * 2 * sy_view_width + col * 2 * sy_col_separator, ThemeConfigPool.GetCurrentConfig().UI.view_ports.Height / 2f - sy_view_hight / 2f - row * sy_view_hight - row * sy_row_separator, 0);
            if (col == 1)
            {
                // Column 1 drops the computed position and is centred on the parent origin at
                // three times the cell width and height.
                __position = Vector3.zero;
                SetSymbolView(symbol_view, col, row, new Vector2(sy_view_width *3, sy_view_hight * 3), __position);
            }
            else
            {
                SetSymbolView(symbol_view, col, row, new Vector2(sy_view_width, sy_view_hight), __position);
            }
           
            return symbol_view;
        }

        public override void ResetResult(SpinResult result)
        {
            // Does not call base.ResetResult; the result is handed to each rotation group in list
            // order.
            for(int i=0;i<rotationGroupList.Count;i++)
            {
                rotationGroupList[i].ResetResult(result);
            }
        }

       
        private void SetSymbolView(GameObject symbol_view, int col, int row, Vector2 size,Vector3 position)
        {
            symbol_view.GetComponent<RectTransform>().sizeDelta = size;
            symbol_view.transform.localPosition = position;
            symbol_view.name = "col_" + col + "_row_" + row;
            symbol_view.AddComponent(SlotsClasses.GetDefault().GetGridRotationUnit());
            // The grid position is assigned before Init runs on the unit.
            symbol_view.GetComponent<GridRotationUnit>().current_pos = new Position(col,row);
            symbol_view.GetComponent<GridRotationUnit>().Init();
        }
    }
}
