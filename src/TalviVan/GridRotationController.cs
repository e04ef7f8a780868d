/*
 * Lays out slot symbols as a grid of separate cells, one per column and row, each with its own
 * rotation unit, and registers itself as the shared RotationController instance. Initialize sizes
 * the container from the viewport helper and builds the cells. Grouping then reads the theme's
 * unit_groups and binds cells into RotationGroups, which the speed-up check and result resets
 * iterate over. Cells are found again only by their "col_c_row_r" names, so they must exist before
 * Grouping runs. On destroy, a classic rotation controller is added to the same object unless the
 * session is exiting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace TalviVan
{
    public class GridRotationController : RotationController
    {
        protected float symbolView_BottomPosY;
        protected GameObject symbol_rotation_parent;
        protected List<Position> stop_position;

        /// <summary>
        /// These sizes are read from the current theme config on every access, so they follow
        /// config changes.
        /// </summary>
        protected float sy_view_width
        {
            get
            {
                return ThemeConfigPool.GetCurrentConfig().symbolRotationConfig.view_ports.Width;
            }
        }
        protected float sy_view_hight
        {
            get
            {
                return ThemeConfigPool.GetCurrentConfig().symbolRotationConfig.view_ports.Height;
            }
        }
        protected float sy_col_separator
        {
            get
            {
                return ThemeConfigPool.GetCurrentConfig().symbolRotationConfig.spin_bg.Column_separator_width;
            }
        }
        protected float sy_row_separator
        {
            get
            {
                return ThemeConfigPool.GetCurrentConfig().symbolRotationConfig.spin_bg.Row_separator_hight;
            }
        }
        void OnEnable()
        {
            RotationController.Instance = this;
        }
        public override void Initialize()
        {
            Status = SpinState.STATUS_IDLE;
            // The rect height is halved and negated: a rect 600 high gives -300, which is the
            // bottom edge when the pivot is centered.
            symbolView_BottomPosY = -GetComponent<RectTransform>().rect.height / 2;
            // Cells must be built first, because Grouping looks each one up by name.
            DrawGridPanelContainers(GetColumns(), GetRows());
            Grouping();
        }
        protected override void Awake()
        {
            base.Awake();
            // This is assigned after base.Awake so this object is the instance once Awake ends;
            // OnEnable repeats it on each re-enable.
            Instance = this;
        }
        public override RotationMode GetRotationMode()
        {
            return RotationMode.Grid;
        }
        public virtual void DrawGridPanelContainers(int colNum, int rows)
        {
            var wgt = base.gameObject.GetComponent<RectTransform>();
            wgt.sizeDelta = new Vector2(ViewportHelper.GetViewPortWidth(), ViewportHelper.GetViewPortHeight());
            symbol_rotation_parent = Instantiate(SlotsPrefabs.ColumnContainer, this.transform);
            symbol_rotation_parent.GetComponent<RectTransform>().sizeDelta = new Vector2(ViewportHelper.GetViewPortWidth(), ViewportHelper.GetViewPortHeight());
            symbol_rotation_parent.name = "symbol_rotation";
            // One cell is made per column and row pair, so 5 columns by 3 rows gives 15 cells, all
            // parented under symbol_rotation_parent.
            for (int c = 0; c < colNum; c++)
            {
                for (int j = 0; j < rows; j++)
                {
                    var symbolCell = CreateSymbolCell(c, j);
                }
            }
        }
        protected virtual GameObject CreateSymbolCell(int col, int row)
        {
            var symbol_cell = GameObject.Instantiate(SlotsPrefabs.Viewport, symbol_rotation_parent.transform);
            symbol_cell.GetComponent<RectTransform>().sizeDelta = new Vector2(this.sy_view_width, this.sy_view_hight);
            symbol_cell.transform.localPosition = GetItemCenterPosition(col, row);
            // This name is the key GetRotationUnit searches for, so changing its format breaks
            // Grouping.
            symbol_cell.name = "col_" + col + "_row_" + row;
            // The added type comes from SlotsClasses; it must be or derive from GridRotationUnit,
            // or the GetComponent calls below return null.
            symbol_cell.AddComponent(SlotsClasses.GetDefault().GetGridRotationUnit());
            // The position is set before Init, so Init can read it.
            symbol_cell.GetComponent<GridRotationUnit>().current_pos = new Position(col, row);
            symbol_cell.GetComponent<GridRotationUnit>().Init();
            return symbol_cell;
        }

        public override void Grouping()
        {
            // Each inner list becomes one group, and its id is the list's index.
            var unit_groups = ThemeConfigPool.GetCurrentConfig().symbolRotationConfig.rotation.unit_groups;
            this.rotationGroupList = new List<RotationGroup>();
            for (var i = 0; i < unit_groups.Count; i++)
            {
                var rotation_group = new RotationGroup();
                rotation_group.group_id = i;
                rotation_group.current_controller = this;
                foreach (var rotation_unit in unit_groups[i])
                {
                    // The cast requires the found unit to be a GridRotationUnit.
                    var rotationUnit = (GridRotationUnit)this.GetRotationUnit(rotation_unit.Column, rotation_unit.Row);
                    rotationUnit.current_group = rotation_group;
                    rotation_group.RotationUnits.Add(rotationUnit);
                }
                this.rotationGroupList.Add(rotation_group);
            }
        }

        protected override RotationUnit GetRotationUnit(int column, int row)
        {
            return TranformHelper.FindTransformWithName(this.transform, "col_" + column + "_row_" + row).GetComponent<RotationUnit>();
        }
        public override void StartRotation()
        {
            // Each spin starts with an empty stop list, set up before the base rotation begins.
            stop_position = new List<Position>();
            base.StartRotation();
        }

        /// <summary>
        /// The result argument is not used; the first group with a matching id decides, and an
        /// unknown id gives false.
        /// </summary>
        protected override bool IsSpeedUp(int groupId, SpinResult result)
        {
            foreach (var group in this.rotationGroupList)
            {
                if (group.group_id == groupId)
                {
                    return group.GetIsSpeedUp();
                }
            }
            return false;
        }

        public override void ResetResult(SpinResult result)
        {
            for (var i = 0; i < this.rotationGroupList.Count; i++)
            {
                this.rotationGroupList[i].ResetResult(result);
            }
        }

        public override void ResetResult(List<List<Item>> itemList)
        {
            for (var i = 0; i < this.rotationGroupList.Count; i++)
            {
                this.rotationGroupList[i].ResetResult(itemList);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // While the session is still running, a classic rotation controller takes this one's
            // place on the same GameObject.
            if (!ThemeSession.IsExit)
            {
                base.gameObject.AddComponent(SlotsClasses.GetDefault().GetClassicRotationController());
            }
        }
    }
}
