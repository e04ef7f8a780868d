/*
 * Runs one grid cell of the slot display as a small reel of its own. Three stacked symbol images
 * sit one view-port height apart and are recycled to the top as they leave the bottom. Init reads
 * the row count and view-port height from the theme config and builds the cells, and StartRotation
 * primes the shared rotationRules timing for the next spin. CreateResultGameObject turns the top
 * panel into the spin result's item at this unit's row, and OnAlmostStoped plays the land sound
 * and appear animation. ResultItemImage is the one ItemImage this unit gives to every lookup, and
 * ItemImage ties an Item to its Image and grid position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PritaTra;
using System.Linq;

namespace TalviVan{
    public class GridRotationUnit:RotationUnit
    {
        /// <summary>
        /// Grid cell this unit shows. The row and column select its item from a SpinResult and make
        /// up its unit id.
        /// </summary>
        public Position current_pos;
        public int current_id;
        /// <summary>
        /// The only ItemImage this unit exposes to lookups. It is replaced in
        /// InitThreeRotationCell, CreateResultGameObject and ResetResult(List&lt;Item&gt;).
        /// </summary>
        public ItemImage ResultItemImage;

        public Item _item;
        protected override void Awake()
        {
            // Half the rect height, negated, which is the cell's bottom edge in local coordinates:
            // a rect 240 high gives -120. It is assigned before base.Awake runs.
            PanelContainer_BottomPosY = -transform.GetComponent<RectTransform>().rect.height/2;

            base.Awake();
        }

        protected override RotationMode GetRotationMode() {
            return RotationMode.Grid;
        }

        public override void Init() {
            base.Init();
            rows = themeConfig.Rows;
            viewPortHeight = themeConfig.symbolRotationConfig.view_ports.Height;
            // Splits the view port evenly by rows: a height of 600 with 3 rows gives 200.
            row_Height = viewPortHeight / rows;
            InitThreeRotationCell();
        }

        public override bool IsSpeedUp(int column, SpinResult result) {
            return false;
        }

        public override int GetUnitId() {
            // Row-major index over the whole grid. With 5 columns, row 2 and column 3 give 2*5+3 =
            // 13, which IsUnitFixed looks up in FixedUnitID.
            return current_pos.Row * themeConfig.Columns + current_pos.Column;
        }

        public override int GetColumn() {
            return current_pos.Column;
        }

        /// <summary>
        /// 产生三个转轮Cell, 第一个会作为结果对象
        /// </summary>
        protected virtual void InitThreeRotationCell() {
            // RotationCells must already hold at least three slots. Cell 0 sits at y 0 and each
            // later cell goes one view-port height above the one before it, so with a height of
            // 300 the cells land at 0, 300 and 600.
            for (int i = 0; i < 3; i++) {
                ItemImage symbol = CreateRandomSymbolGroup();
                if (i == 0) {
                    ResultItemImage = symbol;
                }
                symbol.Image.name += "_" + i;
                // Stored before it is positioned, because GetPanelPositionAccordingPrevOne finds
                // the previous cell by this cell's index in RotationCells.
                RotationCells[i] = symbol.Image.gameObject;
                if (i == 0) {
                    symbol.Image.transform.localPosition = new Vector3(0, 0, 0);
                } else {
                    symbol.Image.transform.localPosition = GetPanelPositionAccordingPrevOne(symbol.Image.gameObject);
                }
            }
            ResultGameObject = ResultItemImage.Image.gameObject;
        }

        /// <summary>
        /// 除了最底的, 重新把类型换一下
        /// </summary>
        public override void ReCreateSymbol() {
            // The bottom panel keeps its symbol. Every other non-null cell gets a new random item
            // for this column, with its children destroyed first.
            GameObject bottomPanel = FindBottomPanel();
            for (int i = 0; i < RotationCells.Length; i++) {
                if (RotationCells[i] == null) {
                    continue;
                }
                if (RotationCells[i] == bottomPanel) {
                    continue;
                }
                TranformHelper.DestroyChild(RotationCells[i].transform);
                ResetSymbol(RotationCells[i].GetComponent<Image>(), SpinResultBuilder.RandomItem(current_pos.Column));
            }
        }

        protected override GameObject CreateResultGameObject() {
            GameObject topPanel = GetTopPanel();
            // The last sibling is drawn above the other cells, so the result panel renders on top.
            topPanel.transform.SetAsLastSibling();
            Item item = ColumnItems;
            ResetSymbol(topPanel.GetComponent<Image>(), item);
            ResultItemImage = new ItemImage(item, topPanel.GetComponent<Image>(), current_pos.Column, current_pos.Row);
            // When _SpinResult is null this does nothing, because DoSomeThingWithResultSymbols
            // returns early.
            DoSomeThingWithResultSymbols(_SpinResult, ResultItemImage);
            return topPanel;
        }

        protected override void RemoveInvisibleSymbols() {
            // The order matters. The panel before the result is moved first, and the result is
            // then placed one view-port height above that new position.
            GameObject preResult = GetPrevPanel(ResultGameObject);
            // 更换位置
            preResult.transform.localPosition = GetPanelPositionAccordingPrevOne(preResult);
            ResultGameObject.transform.localPosition = GetPanelPositionAccordingPrevOne(ResultGameObject);
        }

        protected override void OnStoped(SpinResult result) {
            base.OnStoped(result);
            // Results whose symbol Zindex is 100 or more are passed to the TopViewPort on view_4
            // once the unit has stopped.
            if (ResultItemImage.Item.symbol.Zindex >= 100) {
                PlayBarUIController.Instance.view_4.GetComponent<TopViewPort>().PopIntoFrontEnd(ResultItemImage);
            }
        }

        protected override Vector3 GetResultStopPosition() {
            float posY = 0;
            float height = viewPortHeight;
            // The height equals viewPortHeight, so this always works out to y 0, the view-port
            // centre.
            posY = -viewPortHeight+height;
            return new Vector3(0, posY, 0);
        }

        /// <summary>
        /// 开始的时候操作
        /// </summary>
        /// <param name="spinResult"></param>
        protected virtual void DoSomeThingWithResultSymbols(SpinResult spinResult, ItemImage symbol) {
            // With no result there is nothing to mark as a multiplier, so the method returns. The
            // symbol argument is not read.
            if (spinResult == null) {
                return;
            }
            InitMultiplierItemImage(spinResult);
        }


        /// <summary>
        /// 这个页面开始进行转动, 被容器调用
        /// </summary>
        public override void StartRotation(float startTime) {
            rotationRules.rotationState = RotationState.IDLE;
            // The unit starts startTime seconds from now, and the group gives each unit its
            // stagger through this value.
            rotationRules._rotationStartTime = TimeUtils.GetCurrentSeconds() + startTime;
            rotationRules.stopMode = StopMode.NormalStop;
            rotationRules._stoppingTime = rotationRules.STOPING_TIME;
            rotationRules._stoppingSpeed = 0;
            // The stop time is set MESSAGE_TIMEOUT seconds ahead. The real stop comes later
            // through the stop-with-result calls.
            rotationRules._rotationStopTime = TimeUtils.GetCurrentSeconds() + Constants.MESSAGE_TIMEOUT;
            _item = SpinResultBuilder.RandomItem(current_pos.Column);
            // Cleared for the new spin. GetTargetPositionYWhenStoped and RemoveInvisibleSymbols
            // compare panels against it, so it has to be set again before they run.
            ResultGameObject = null;
        }

        /// <summary>
        /// 用于滚轮停下的时候, loader默认返回上个类型的Image
        /// </summary>
        protected virtual Item ColumnItems {
            get {
                // Without a result the cell lands on a random item for its column. Otherwise it
                // lands on the item at this unit's row in the column list.
                if (_SpinResult == null) {
                    return SpinResultBuilder.RandomItem(current_pos.Column);
                }
                return _SpinResult.GetItemList(current_pos.Column)[current_pos.Row];
            }
        }

        protected override Vector3 GetTargetPositionYWhenStoped(GameObject panel) {
            float posY = 0;
            float height = viewPortHeight;
            
            // The targets stack upward from the result. With a height of 300, the result goes to 0
            // and the panel after it to 300. Any other panel goes 300 above its previous panel's
            // current y, not that panel's target.
            if (panel == ResultGameObject) {
                posY = -viewPortHeight+height;
            } else {
                GameObject preObj = GetPrevPanel(panel);
                if (preObj == ResultGameObject) {//如果前面的对象是抽到的结果
                    posY = -viewPortHeight+height+viewPortHeight;
                } else {
                    posY = preObj.transform.localPosition.y+viewPortHeight;
                }
            }
            return new Vector3(0, posY, 0);
        }

        protected GameObject GetPrevPanel(GameObject panel) {
            int index = GetPanelIndex(panel);
            // The index wraps around, so cell 0's previous cell is the last one. A panel that is
            // not in RotationCells gives index -1, which maps to Length-2.
            int prevIndex = (index-1+RotationCells.Length)%RotationCells.Length;
            return RotationCells[prevIndex];
        }

        private int GetPanelIndex(GameObject panel) {
            for (int i = 0; i < RotationCells.Length; i++) {
                if (panel == RotationCells[i]) {
                    return i;
                }
            }
            return -1;
        }

        public virtual ItemImage CreateRandomSymbolGroup() {
            Image symbol = Instantiate(SlotsPrefabs.image, transform);
            Item item = SpinResultBuilder.RandomItem(current_pos.Column);
            ReplaceItem(ref item);
            // When the session already holds a result, its item at this cell replaces the random
            // item and any ReplaceItem change. Cells built while a result is shown therefore
            // display it.
            if (ThemeSession.Instance.SpinResult != null) {
                item = ThemeSession.Instance.SpinResult.GetItemList(current_pos.Column)[current_pos.Row];
            }
            symbol.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
            symbol.SetNativeSize();
            symbol.transform.localPosition = new Vector3(0,0,0);
            symbol.transform.localScale = new Vector3(1,1,1);
            symbol.transform.localRotation = Quaternion.identity;
            symbol.color = Color.white;
            symbol.name = name+"_item";

           return new ItemImage(item, symbol, current_pos.Column, current_pos.Row) ;
        }

        /// <summary>
        /// An empty hook. Subclasses can swap the randomly drawn item before it is shown.
        /// </summary>
        protected virtual void ReplaceItem(ref Item item) {
        }

        /// <summary>
        /// 从底下弹回来上面的时候更换一下类型
        /// </summary>
        protected override void TryToMoveTop(GameObject symbol) {
            // Adds half a view-port height to reach the symbol's top edge. With a height of 300, a
            // symbol at y -300 gives -150. That is at or below the bottom (-150), so it has fully
            // scrolled out and is recycled above its previous cell with a fresh item.
            float posY = symbol.transform.localPosition.y+viewPortHeight/2f;
            if (posY <= GetViewPortBottomY()) {
                Item item = SpinResultBuilder.RandomItem(current_pos.Column);
                ReplaceItem(ref item);
                ResetSymbol(symbol.GetComponent<Image>(), item);
                symbol.transform.localPosition = GetPanelPositionAccordingPrevOne(symbol);
            }
        }

        /// <summary>
        /// The view port is centred on the unit's origin and spans half a height either way.
        /// </summary>
        protected override float GetViewPortTopY() {
            return viewPortHeight / 2;
        }

        protected override float GetViewPortBottomY() {
            return -viewPortHeight/2;
        }

        protected override Vector3 GetPanelPositionAccordingPrevOne(GameObject panel) {
            GameObject prevPanel = GetPrevPanel(panel);
            // Places the panel exactly one view-port height above its previous panel, which keeps
            // the three cells seamlessly stacked.
            float posY = prevPanel.transform.localPosition.y + viewPortHeight;
            return new Vector3(0, posY, 0);
        }

        protected virtual void ResetSymbol(Image image, Item item) {
            // Strips every component except Transform, Image and CanvasRenderer, which removes
            // effects added by earlier animations. Unity's Destroy takes effect at the end of the
            // frame.
            var components = image.GetComponents<Component>();

            foreach (var comp in components) {
                if (!(comp is Transform) && !(comp is Image) && !(comp is CanvasRenderer)) {
                    Destroy(comp);
                } 
            }
            TranformHelper.DestroyChild(image.transform);
            // The local position is saved and restored at the end, so the cell keeps its slot in
            // the strip whatever the calls in between do.
            Vector3 pos = image.transform.localPosition;
            image.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
            image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
            image.SetNativeSize();
            image.transform.localScale = Vector3.one;
            image.transform.localRotation = Quaternion.identity;
            image.color = Color.white;
            Painter.FadeInSelf(image.transform, 1, 0);
            image.transform.localPosition = pos;
        }

        protected override void PlayAppearAnimation() {
            ISymbolAnimation symbolAnimation = SymbolAnimationBuilder.BuildSymbolApperAnimation(ResultItemImage);
            if (symbolAnimation != null) {
                // Plays only when the builder returns an animation for the result's symbol.
                symbolAnimation.Play(0.5f, 0, 1);
            }
        }

        public override List<ItemImage> FindItemImageList(int itemID) {
            List<ItemImage> list = new List<ItemImage>();
            // Only the result image is considered, so the list holds zero or one entry.
            if (ResultItemImage.Item.symbol.ItemID == itemID) {
                list.Add(ResultItemImage);
            }
            return list;
        }

        public override ItemImage GetItemImage(int row) {
            // This unit covers only its own row. Any other row gives null.
            if (row == current_pos.Row) {
                return ResultItemImage;
            }
            return null;
        }


        public override void ResetResult(SpinResult result) {
            // Takes this unit's column from the result, then ResetResult(List<Item>) picks the
            // entry at this unit's row.
            List<Item> items = result.GetItemList(current_pos.Column);
            ResetResult(items);
            DoSomeThingWithResultSymbols(result, ResultItemImage);
        }

        public override void ResetResult(List<Item> items) {
            // The bottom panel becomes the shown result. It is raised to last sibling and reset to
            // the item at this unit's row.
            GameObject bottomPanel = FindBottomPanel();
            bottomPanel.transform.SetAsLastSibling();
            TranformHelper.DestroyChild(bottomPanel.transform);
            ResetSymbol(bottomPanel.GetComponent<Image>(), items[current_pos.Row]);
            ResultItemImage = new ItemImage(items[current_pos.Row], bottomPanel.GetComponent<Image>(), current_pos.Column, current_pos.Row);
            
        }

        public override List<ItemImage> GetItemImageList() {
            return new List<ItemImage>() {ResultItemImage};
        }

        protected override void OnAlmostStoped() {
            // Switches the rules to the BACK state at BACK_SPEED for the final settle.
            rotationRules.rotationState = RotationState.BACK;
            rotationRules._currentSpeed = rotationRules.BACK_SPEED;

            // A non-empty land sound for the result wins; otherwise the plain stop sound plays.
            string sound = GetLandSound(_SpinResult);
            if (!string.IsNullOrEmpty(sound)) {
                current_group.PlayLandSound(sound);
            } else {
                current_group.PlayStopSound();
            }
            PlayAppearAnimation();
        }

        public override ItemImage RePlaceItemImage(int row, int targetID)
        {
            // This is null for any row other than this unit's row, and the next line would then
            // throw.
            ItemImage result = GetItemImage(row);
            Vector3 pos = result.Image.transform.localPosition;
            result.Image.sprite = SlotsResourcesLoader.GetSymbolSprite(targetID);
            result.Image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(targetID);
            result.Image.SetNativeSize();
            // A fresh Item for targetID replaces the old one, so Zindex and ItemID lookups follow
            // the new symbol.
            Item item = new Item(SlotsResourcesLoader.GetSymbol(targetID));
            result.ReplaceItem(item);
            result.Image.transform.localPosition = pos;
            return result;
        }

        public override void AttachSymbol(ItemImage itemImage) {
            // A fixed unit keeps its image where it is. Otherwise the image is parented back under
            // this unit and removed from the TopViewPort. In Unity, SetParent keeps the world
            // position by default.
            if (!IsUnitFixed()) {
                if(itemImage.Image != null) {
                    itemImage.Image.transform.SetParent(transform);
                    PlayBarUIController.Instance.view_4.GetComponent<TopViewPort>().RemoveItemImage(itemImage);
                }
            
            }
        }

        public override bool IsUnitFixed() {
            // A unit counts as fixed only while its id is in FixedUnitID and its rules are IDLE.
            return ThemeSession.Instance.FixedUnitID.Contains(GetUnitId()) && rotationRules.rotationState == RotationState.IDLE;
        }
    }

    /// <summary>
    /// Equals and GetHashCode use only Column and Row, so two instances at the same cell count as
    /// equal whatever their Item or Image.
    /// </summary>
    public class ItemImage {
        public ItemImage(Item item, Image image, int column, int row) {
            Item = item;
            Image = image;
            Column = column;
            Row = row;
        }

        public Item Item { get; private set; }
        public Image Image { get; private set; }
        public int Row { get; private set; }
        public int Column { get; private set; }

        public void ReplaceItem(Item item) {
            this.Item = item;
        }

        public override int GetHashCode() {
            // Column 2, row 3 gives 20003. This matches Equals as long as Row stays below 10000.
            return 10000 * Column + Row;
        }

        public override bool Equals(object obj) {
            // A direct cast: obj must be a non-null ItemImage.
            ItemImage itemImage = (ItemImage)obj;
            return this.Column == itemImage.Column && Row == itemImage.Row;
        }

        public int GetPriority() {
            // Orders column-major: column 2, row 1 gives 201, which sorts before column 3, row 0
            // at 300.
            return Column * 100 + Row;
        }

        public int CompareTo(ItemImage itemImage) {
            if (GetPriority() < itemImage.GetPriority()) {
                return -1;
            }
            if (GetPriority() > itemImage.GetPriority()) {
                return 1;
            }
            return 0;
        }

        public class ZindexComparer : IComparer<ItemImage> {
            public int Compare(ItemImage x, ItemImage y) {
                // Zindex decides first and row only breaks ties. Zindex 5 at row 0 against Zindex
                // 3 at row 2 gives 2*1000-2 = 1998, so x sorts after y. This holds while row
                // differences stay under 1000.
                return (x.Item.symbol.Zindex - y.Item.symbol.Zindex) * 1000 + (x.Row - y.Row);
            }
        }
    }
}
