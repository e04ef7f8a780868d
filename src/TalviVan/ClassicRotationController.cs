/*
 * Builds and manages a column-based reel layout. Initialize sets the idle status, sizes this
 * object to the viewport, creates one container per column with a rotation unit on each, and then
 * groups those units from the theme's panel-group table. Item-image lookups and result resets fan
 * out over the resulting group list, so Grouping must run after the containers exist and before
 * any lookup. Containers are found again through their "col_<index>" names. When destroyed outside
 * a theme exit, this object adds the grid rotation controller type to the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using PritaTra;
namespace TalviVan
{
    public class ClassicRotationController : RotationController
    {
        private void OnEnable()
        {
            // Each time this controller is enabled it becomes the shared Instance, so the most
            // recently enabled controller is the one other code reaches.
            RotationController.Instance = this;
        }
        protected override void Awake()
        {
            base.Awake();
        }
        public override RotationMode GetRotationMode()
        {
            return RotationMode.Classic;
        }
        public override void Initialize()
        {
            Status = SpinState.STATUS_IDLE;
            // Drawing must come before Grouping, because Grouping finds each column's unit by its
            // container name.
            int columns = GetColumns();
            int rows = GetRows();
            DrawPanelContainers(columns, rows);
            ThemeConfig config = ThemeConfigPool.GetCurrentConfig();
            Grouping();
        }
        public virtual void DrawPanelContainers(int colNum, int rows)
        {
            float viewPortWidth = ViewportHelper.GetViewPortWidth();
            float viewPortHeight = ViewportHelper.GetViewPortHeight();
            RectTransform rt = this.gameObject.GetComponent<RectTransform>();
            // This object's rect is sized to exactly one viewport.
            rt.sizeDelta = new Vector2(ViewportHelper.GetViewPortWidth(),
                ViewportHelper.GetViewPortHeight());
            for (int i = 0; i < colNum; i++)
            {
                GameObject container = GameObject.Instantiate(
                    SlotsPrefabs.ColumnContainer,
                    this.transform
                    );
                // Each column container is three viewports tall, one for each of the three stacked
                // panels its unit creates. It sits one viewport height up on y, with x taken from
                // the center of its column's row 0 item.
                container.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(viewPortWidth, viewPortHeight * 3);
                container.transform.localPosition = new Vector3(GetItemCenterPosition(i, 0).x,viewPortHeight, 0);
                container.name = "col_" + i;
                // The unit type comes from the class registry at runtime. The column index must be
                // set before Init, because Init names its panels with it.
                container.AddComponent(SlotsClasses.GetDefault().GetClassicRotationUnit());
                container.GetComponent<ClassicRotationUnit>().current_column=i;
                container.GetComponent<ClassicRotationUnit>().Init();
            }
        }
        public override void Grouping()
        {
            // Each inner array lists the column indices that move together. For example,
            // {{0,1},{2,3,4}} gives group 0 with columns 0 and 1, and group 1 with columns 2 to 4.
            // A column listed twice keeps a reference only to the last group it was added to.
            int[][] ns = ThemeConfigPool.GetCurrentConfig().rotation.Panel_groups;
            rotationGroupList = new List<RotationGroup>();
            for (int i = 0; i < ns.Length; i++)
            {
                RotationGroup rg = new RotationGroup();
                rg.group_id = i;
                rg.current_controller = this;
                foreach (int n in ns[i])
                {

                    RotationUnit target_column = GetRotationUnit(n, 0);
                    rg.RotationUnits.Add(target_column);
                    target_column.current_group = rg;
                }
                rotationGroupList.Add(rg);
            }
        }
        public override ItemImage GetItemImage(int column, int row)
        {
            // Coordinates outside the grid return null; otherwise the first group that reports an
            // image for the cell wins.
            if (column < 0 || column > GetColumns() - 1 || row < 0
                || row > GetRows() - 1)
            {
                return null;
            }
            foreach (RotationGroup rg in rotationGroupList)
            {
                ItemImage itemImage = rg.GetItemImage(column, row);
                if (itemImage != null)
                {
                    return itemImage;
                }
            }
            return null;
        }
        protected override RotationUnit GetRotationUnit(int column,int row)
        {
            Transform unit ;
            // In classic mode only the column matters: the row argument is not used, and the unit
            // is found by its container name.
            unit = TranformHelper.FindTransformWithName(this.transform, "col_" + column);
            return unit.GetComponent<ClassicRotationUnit>();
        }
        public override void ResetResult(SpinResult result)
        {
            for (int i = 0; i < rotationGroupList.Count; i++)
            {
                rotationGroupList[i].ResetResult(result);
            }
        }
        public override void ResetResult(List<List<Item>> itemList)
        {
            for (int i = 0; i < rotationGroupList.Count; i++)
            {
                rotationGroupList[i].ResetResult(itemList);
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unless the session is exiting, a grid rotation controller is attached to this
            // GameObject as this one is destroyed.
            if (!ThemeSession.IsExit)
            {
                this.gameObject.AddComponent(SlotsClasses.GetDefault().GetGridRotationController());
            }
        }
        public override void DestroyContainers()
        {
            base.DestroyContainers();
            // The child count is read once and child 0 is destroyed on each pass. DestroyImmediate
            // removes it at once, so the next child moves to index 0.
            int columns = this.transform.childCount;
            for (int i = 0; i < columns; i++)
            {
                GameObject.DestroyImmediate(this.transform.GetChild(0).gameObject);
            }
        }
    }
}
