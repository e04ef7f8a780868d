/*
 * Drives one reel column made of three stacked panels of symbol images. Init reads the rows and
 * viewport height from the theme config, derives the row height, and creates the panels: the first
 * is placed against the container bottom and each later one is positioned from the one before it.
 * StartRotation resets the stop rules and rolls a random column. The result panel is then rebuilt
 * on the top panel from the column's result items, and its images become ResultItemImageList,
 * which the lookup, replace and attach methods all read. ResetResult rebuilds the bottom panel
 * directly, without a spin.
 */
using System.Collections.Generic;
using UnityEngine;
using PritaTra;
namespace TalviVan
{
    public class ClassicRotationUnit : RotationUnit
    {
        protected GameObject columnPanel;
        /// <summary>
        /// Column index set by the controller before Init; it also serves as the unit id.
        /// </summary>
        public int current_column;
        public List<ItemImage> ResultItemImageList { get; protected set; }
        protected override void Awake()
        {
            // This is the local y of the container's bottom edge, taken as half the rect height,
            // negated, before the base Awake runs. A container 900 tall gives -450.
            PanelContainer_BottomPosY = -this.transform.GetComponent<RectTransform>().rect.height 
                / 2f;
            base.Awake();
        }
        protected override RotationMode GetRotationMode()
        {
            return RotationMode.Classic;
        }
        public override bool IsSpeedUp(int column, SpinResult result)
        {
            return helper.IsSpeedUp(result,column);
        }
        public override int GetUnitId()
        {
            return current_column;
        }
        public override int GetColumn()
        {
            return current_column;
        }
        public override void Init()
        {
            base.Init();
            rows = themeConfig.Rows;
            viewPortHeight = themeConfig.UI.view_ports.Height;
            // For example, a 600 viewport with 3 rows gives a row_Height of 200.
            row_Height = viewPortHeight / rows;
            columnPanel = SlotsPrefabs.ColumnPanel;
            InitThreeRotationCell();
        }
        protected virtual void InitThreeRotationCell()
        {
            // Exactly three panels are created and stored in RotationCells slots 0 to 2. Only
            // panel 0's images become the starting result list.
            for (int i = 0; i < 3; i++)
            {
                GameObject newPanel = GameObject.Instantiate(
                     columnPanel,
                     this.transform
                     );
                newPanel.name = "col_" + current_column + "_Panel_" + i;
                RotationCells[i] = newPanel;
                //每个panel都有自己的高度。
                List<ItemImage> list = CreateRandomSymbolGroup(newPanel);
                if (i == 0)
                {
                    float height = newPanel.GetComponent<RectTransform>().rect.height;
                    // Panel 0's center is placed half its own height above the container bottom,
                    // so its bottom edge rests on the container bottom. With a bottom of -450 and
                    // a panel height of 600, y is -150.
                    newPanel.transform.localPosition = new Vector3(0, PanelContainer_BottomPosY + height / 2f,0);
                    ResultItemImageList = list;
                }
                else
                {
                    newPanel.transform.localPosition = GetPanelPositionAccordingPrevOne(newPanel);
                }
            }
        }
        /// <summary>
        /// Starts from a random column, then rolls 0 to 99 separately for each row and swaps in the
        /// given symbol when the roll is below probability. A value of 30 replaces each row with a
        /// 30 percent chance; 0 never replaces and 100 always does.
        /// </summary>
        protected virtual List<ItemImage> CreatSymbolGroupHighProbability(GameObject panel, int itemID, int probability)
        {
            //基础随机
            List<Item> newPanel = SpinResultBuilder.RandomColumn(GetUnitId(), rows);
            //替换
            for (int i = 0; i < rows; i++)
            {
                int n = UnityEngine.Random.Range(0, 100);
                if (n < probability)
                {
                    Item item = new Item(SlotsResourcesLoader.GetSymbol(itemID));
                    newPanel[i] = item;
                }
            }
            return CreateSymbolGroup(panel, newPanel);
        }
        protected virtual List<ItemImage> CreatSymbolGroupFullColum(GameObject panel, int itemID)
        {
            // Every row gets the same symbol, with a new Item made for each row.
            List<Item> newPanel = new List<Item>();
            //替换
            for (int i = 0; i < rows; i++)
            {
                Item item = new Item(SlotsResourcesLoader.GetSymbol(itemID));
                newPanel.Add(item);
            }
            return CreateSymbolGroup(panel, newPanel);
        }
        public override void StartRotation(float startTime)
        {
            // The rotation begins startTime seconds from now. The stop deadline is set
            // MESSAGE_TIMEOUT seconds from now, and the stopping time and speed are reset.
            rotationRules.rotationState = RotationState.IDLE;
            rotationRules._rotationStartTime = TimeUtils.GetCurrentSeconds() + startTime;
            rotationRules.stopMode = StopMode.NormalStop;
            rotationRules._stoppingTime = rotationRules.STOPING_TIME;
            rotationRules._stoppingSpeed = 0f;
            rotationRules._rotationStopTime = TimeUtils.GetCurrentSeconds() +
                Constants.MESSAGE_TIMEOUT;
            // A new random column is rolled, and ResultGameObject is cleared so the result panel
            // is created again for this spin.
            _RandomItemList = SpinResultBuilder.RandomColumn(current_column, this.rows);
            ResultGameObject = null;
            OnRotationStarted();
        }
        protected virtual void OnRotationStarted()
        {
            // Images left in the multiplier list from the previous spin are destroyed and the list
            // is emptied; entries without an image are only removed from the list.
            foreach (var itemImage in MultiplierItemImageList)
            {
                if (itemImage.Image != null)
                {
                    Destroy(itemImage.Image.gameObject);
                }
            }
            MultiplierItemImageList.Clear();
        }
        protected override Vector3 GetResultStopPosition()
        {
            float resultPos = 0;
            List<Item> items = GetColumnItems();
            float offsetRow = GetOffsetRows(items);
            //结果区底部的位置
            resultPos = -viewPortHeight + offsetRow * row_Height;
            return new Vector3(0, resultPos, 0);
        }

        protected void OnDestroy()
        {
            if (ResultItemImageList != null)
            {
                ResultItemImageList.Clear();
            }
            ResultItemImageList = null;
        }
        protected override GameObject CreateResultGameObject()
        {
            // The top panel is moved last among its siblings so it draws over the others, then its
            // old images are replaced with images for the column's result items.
            GameObject resultPanel = GetTopPanel();
            resultPanel.transform.SetAsLastSibling();
            DestroyPanelImageChild(resultPanel.transform);
            ResultItemImageList = CreateSymbolGroup(resultPanel, GetColumnItems());
            DoSomeThingWithResultSymbols(_SpinResult, ResultItemImageList);
            return resultPanel;
        }
        protected override void RemoveInvisibleSymbols()
        {
            // Trims the panel just before the result panel. Its items are walked from last to
            // first, subtracting each item's height (symbol rows times row height) from the
            // panel's top edge. Items whose lower edge would still be above the viewport top are
            // dropped, and the walk stops at the first item that reaches into view. With a top of
            // 1000, a viewport top of 600 and one-row items 200 tall, the first item checked (800)
            // is dropped and the next (600) stops the walk.
            GameObject prevPanel = GetPrevPanel(ResultGameObject);
            int panelIndex = GetPanelIndex(prevPanel);
            List<Item> itemList = GetPanelItemList(panelIndex);
            List<Item> newItemList = new List<Item>();
            for (int i = 0; i < itemList.Count; i++)
            {
                newItemList.Add(itemList[i]);
            }
            float offsetRow = 0;
            float prevPanelY = prevPanel.transform.localPosition.y + prevPanel.GetComponent<RectTransform>().rect.height / 2f;
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                prevPanelY =prevPanelY-itemList[i].symbol.Rows*row_Height;
                if (prevPanelY > GetViewPortTopY())
                {
                    newItemList.Remove(itemList[i]);
                    offsetRow += itemList[i].symbol.Rows * row_Height;
                }
                else
                {
                    break;
                }

            }
            // Only when items were dropped is the panel rebuilt from the shorter list. Both it and
            // the result panel are then repositioned from their predecessors.
            if (itemList.Count != newItemList.Count)
            {
                Vector3 oldPos = prevPanel.transform.localPosition;
                DestroyPanelImageChild(prevPanel.transform);
                CreateSymbolGroup(prevPanel, newItemList);
                prevPanel.transform.localPosition = GetPanelPositionAccordingPrevOne(prevPanel);
                ResultGameObject.transform.localPosition = GetPanelPositionAccordingPrevOne(ResultGameObject);
            }
        }
        protected override void OnStoped(SpinResult result)
        {
            base.OnStoped(result);
            foreach (ItemImage itemImage in ResultItemImageList)
            {
                // Result symbols with a Zindex of 100 or more are handed to the scene's
                // TopViewPort to be drawn in front.
                if (itemImage.Item.symbol.Zindex >= 100)
                {
                    FindObjectOfType<TopViewPort>().PopIntoFrontEnd(itemImage);
                }
            }

        }
        public override ItemImage GetItemImage(int row)
        {
            // A row past the end of the result list returns null.
            if (row < ResultItemImageList.Count)
            {
                return ResultItemImageList[row];
            }
            return null;
        }
        public override List<ItemImage> FindItemImageList(int itemID)
        {
            List<ItemImage> itemImageList = new List<ItemImage>();
            // Before any result list exists, an empty list is returned.
            if (ResultItemImageList == null)
            {
                return new List<ItemImage>();
            }
            for (int i = 0; i < ResultItemImageList.Count; i++)
            {
                ItemImage item = ResultItemImageList[i];
                if (item.Item.symbol.ItemID == itemID)
                {
                    itemImageList.Add(item);
                }
            }
            return itemImageList;
        }
        public override List<ItemImage> GetItemImageList()
        {
            return ResultItemImageList;
        }
        public override void ResetResult(SpinResult result)
        {
            // Takes this column's items from the result and rebuilds the bottom panel with them.
            // It then applies the same result-symbol handling that a spin's result panel gets.
            List<Item> items =result.GetItemList(current_column);
            ResetResult(items);
            DoSomeThingWithResultSymbols(result, ResultItemImageList);
        }
        public override void ResetResult(List<Item> items)
        {
            // Unlike CreateResultGameObject, a reset rebuilds the bottom panel, moving it last
            // among its siblings first.
            GameObject bottomPanel = FindBottomPanel();
            bottomPanel.transform.SetAsLastSibling();
            DestroyPanelImageChild(bottomPanel.transform);
            ResultItemImageList = CreateSymbolGroup(bottomPanel, items);
        }
        public override ItemImage RePlaceItemImage(int row, int targetID)
        {
            ItemImage item = ResultItemImageList[row];
            // The image's local position is saved before the sprite swap and native resize, then
            // restored afterwards, so the new symbol stays in the same cell.
            Vector3 oldTransform = item.Image.transform.localPosition;
            item.Image.sprite = SlotsResourcesLoader.GetSymbolSprite(targetID);
            item.Image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(targetID);
            Item targetItem = new Item(SlotsResourcesLoader.GetSymbol(targetID));
            item.Image.SetNativeSize();
            item.ReplaceItem(targetItem);
            item.Image.transform.localPosition = oldTransform;
            return item;
        }
        public override void AttachSymbol(ItemImage itemImage)
        {
            if (itemImage.Image != null)
            {
                // The image is reparented onto the result panel and removed from the TopViewPort
                // on view_2. Entries without an image are left untouched.
                itemImage.Image.transform.SetParent(ResultGameObject.transform);
                PlayBarUIController.Instance.view_2.GetComponent<TopViewPort>().
                    RemoveItemImage(itemImage);
            }
        }
        public override bool IsUnitFixed()
        {
            // Classic columns never report themselves as fixed.
            return false;
        }
    }

}
