/*
 * Coordinates every reel group of a spin, from the spin click until all groups have stopped.
 * StartRotation moves Status from STATUS_IDLE to STATUS_SPINING, collects the non-fixed groups
 * into CurRotationGroups and starts them with staggered delays. StopRotation then schedules
 * DoStop, or DoErrorStop when the result is null, once the minimum spin time has passed. FastStop
 * can stop the groups earlier, and Status decides which of these paths takes effect. Groups report
 * back through OnColumnStoped, and when every spinning group has stopped, Status returns to idle
 * and ThemeController is told. The remaining methods look up, replace, create or re-layer
 * ItemImage objects across all groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaTra;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan{
    /// <summary>
    /// 转轮开始和停止逻辑控制类
    /// </summary>
    public abstract partial class RotationController:ViewportHelper {
        protected double _spinStartedTime;//开始点击spin时间
        #region 快速停止中用到的变量
        /// <summary>
        /// Indexes into rotationGroupList for the groups spinning this round. It is set in
        /// StartRotation and drives the stop loops and the completion count.
        /// </summary>
        protected List<int> CurRotationGroups;
        public SpinState Status;
        /// <summary>
        /// Null from spin start until a stop or fast stop supplies the result.
        /// </summary>
        protected SpinResult _SpinResult;
        #endregion
        /// <summary>
        /// 一转轴的数量
        /// </summary>
        protected List<RotationGroup> rotationGroupList;
        /// <summary>
        /// Group ids reported by OnColumnStoped. Being a set, a repeated report is counted once.
        /// </summary>
        protected  HashSet<int> stopedColumns;
        protected  RotationRules rotationRules;
        object laterStop;
        public static RotationController Instance;
        protected virtual void Awake() {
            // The rules are built for this controller's rotation mode and shared by the start and
            // stop timing below.
            rotationRules = new RotationRules(GetRotationMode());
        }

        public void Start() {
        }

        public abstract RotationMode GetRotationMode();

        /// <summary>
        /// Builds the reels' containers and groups from the theme's config.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Puts the symbols of a result on the reels without spinning.
        /// </summary>
        public abstract void ResetResult(SpinResult result);

        public abstract void ResetResult(List<List<Item>> itemList);

        public TopViewPort GetTopViewPort() {
            return FindObjectOfType<TopViewPort>();
        }

        public virtual void Grouping() {
            // Each entry of Panel_groups lists the columns of one group, and the group's id is the
            // entry's index.
            int[][] panelGroups = ThemeConfigPool.GetCurrentConfig().rotation.Panel_groups;
            rotationGroupList = new List<RotationGroup>();
            for (int i = 0; i < panelGroups.Length; i++) {
                RotationGroup group = new RotationGroup();
                group.group_id = i;
                foreach(int column in panelGroups[i]) {
                    // Looks up the child named "col_" plus the column. The row argument is not
                    // used in this lookup.
                    group.RotationUnits.Add(GetRotationUnit(column, 0));
                }                     
                rotationGroupList.Add(group);            
            }    
        }

        protected virtual RotationUnit GetRotationUnit(int column, int row) {
            return TranformHelper.FindTransformWithName(transform, "col_" + column).GetComponent<RotationUnit>();
        }

        public void ReSetPanelContainersPos() {
        }

        /// <summary>
        /// 处理点击spin时间, 执行所有logic的入口
        /// </summary>
        public virtual void StartRotation() {
            // A click during any spin, stop or fast stop is ignored.
            if (Status != SpinState.STATUS_IDLE) {
                return;
            }
            // Cancels a DoStop or DoErrorStop still queued from an earlier StopRotation so it
            // cannot stop this spin.
            CancelInvoke(nameof(DoStop));
            // Both invokes are cancelled so a stop queued by an earlier StopRotation cannot fire
            // into this spin.
            CancelInvoke(nameof(DoErrorStop));
            Status = SpinState.STATUS_SPINING;
            _SpinResult = null;
            // Fixed groups are left out. With 5 groups and FixedRotationGroups {1,3}, this gives
            // [0,2,4].
            CurRotationGroups = GetRotationGroups();
            StartRotation(CurRotationGroups);
        }

        /// <summary>
        /// 获取当前执行转动的轮子
        /// </summary>
        /// <returns></returns>
        protected virtual List<int> GetRotationGroups() {
            List<int> CurRotationGroups = new List<int>();
            for (int i = 0; i < rotationGroupList.Count; i++) {
                if (ThemeSession.Instance.FixedRotationGroups.Contains(i)) {
                    continue;
                }
                CurRotationGroups.Add(i);
            }
            return CurRotationGroups;
        }

        /// <summary>
        /// 开始click spin的时候, 把转轴上的结果都放入backend, 避免freespin期间铺满
        /// </summary>
        public void PushAllResultIntoBackend() {
            List<ItemImage> itemImages = new List<ItemImage>();
            // The list is copied first, so the loop is unaffected if PushIntoBackend, through
            // AttachSymbol's RemoveItemImage call, alters the TopViewPort's list.
            itemImages.AddRange(FindObjectOfType<TopViewPort>().resultItemImage);
            foreach (var itemImage in itemImages) {
                PushIntoBackend(itemImage);
            }
        }

        protected virtual void StartRotation(List<int> rotationGroups) {
            OnStartRotation();
            PushAllResultIntoBackend();
            // Reset per spin, so OnColumnStoped counts only this spin's groups.
            stopedColumns = new HashSet<int>();
            // 开始循环
            for (int i = 0; i < rotationGroups.Count; i++) {
                int id = rotationGroups[i];
                // The delay grows with the position in the list, not the group id: groups [0,2,4]
                // start at 0, 1 and 2 times START_TIME_INTERVAL.
                rotationGroupList[id].StartRotation(rotationRules.START_TIME_INTERVAL*i);
            }
            _spinStartedTime = TimeUtils.GetCurrentSeconds();
            
        }

        #region 快速停止逻辑



        public void FastStop(SpinResult result) {
                FastStopNormal(result);
                return;
        }

        public void FastStopNormal(SpinResult result) {
            // Ignored when nothing is spinning or a fast stop is already running, and also while
            // any group runs at X2 constant speed.
            if (Status == SpinState.STATUS_IDLE || Status == SpinState.STATUS_FAST_STOPING) {
                return;
            }

            if (IsInX2SpeedMode()) {
                return;
            }
            _SpinResult = result;
            Status = SpinState.STATUS_FAST_STOPING;
            bool speedup = false;
            float base_time = rotationRules.FAST_STOP_BASE_TIME;
            for (int i = 0; i < CurRotationGroups.Count; i++) {
                int id = CurRotationGroups[i];
                // Groups that have already stopped get no stop call.
                if (rotationGroupList[id].GetRotationState() == RotationState.STOPED) {
                    base_time = rotationRules.FAST_STOP_BASE_TIME;
                } else {
                    bool isSpeedUp = false;
                    if (isSpeedUp)
                        speedup = true;
                    if (speedup) {
                        base_time += 0.35f;
                        rotationGroupList[id].NormalStopWithResult(result, base_time);
                    } else {
                        // A still-spinning group at position i stops after base_time plus i times
                        // FAST_STOP_INTERVAL, so the groups land left to right.
                        rotationGroupList[id].FastStopWithResult(result, base_time + i * rotationRules.FAST_STOP_INTERVAL);
                    }
                    if (isSpeedUp)
                        base_time += rotationRules.X2_CONSTANT_TIME;
                }
            }
        }

        public bool IsInX2SpeedMode() {
            foreach (var group in rotationGroupList) {
                if (group.GetRotationState() == RotationState.X2_CONSTANT_SPEED) {
                    return true;
                }
            }
            return false;
        }

        #endregion


        public virtual void StopRotation(SpinResult result) {
            _SpinResult = result;
           
            // The wait is the minimum spin time minus the time elapsed since the click. With the
            // default of 1 second and 0.4 seconds elapsed, the stop is invoked after 0.6 seconds.
            float DelayTime = CanStopMiniTime(result) - (float)(TimeUtils.GetCurrentSeconds() - _spinStartedTime);
            if (result == null) {
                Invoke(nameof(DoErrorStop), DelayTime);
            } else {
                Invoke(nameof(DoStop), DelayTime);
            }
        }

        /// <summary>
        /// 最快转动的事件
        /// </summary>
        /// <returns></returns>
        public virtual float CanStopMiniTime(SpinResult result) {
            return 1f;
        }

        private void DoStop() {
           // If a fast stop began during the wait, or the spin already ended, this delayed call
           // does nothing.
           if (Status == SpinState.STATUS_STOPING || Status == SpinState.STATUS_FAST_STOPING || Status == SpinState.STATUS_IDLE) {
                return;
            }
            Status = SpinState.STATUS_STOPING;
            float delay = 0;
            for (int i = 0; i < CurRotationGroups.Count; i++) {
                int id = CurRotationGroups[i];
                // Group i stops at i*0.35 seconds plus the extra delay built up so far. Each
                // speed-up group adds X2_CONSTANT_TIME for the groups after it: groups [0,1,2]
                // with group 1 sped up stop at 0, 0.35 and 0.7 plus X2_CONSTANT_TIME.
                rotationGroupList[id].NormalStopWithResult(_SpinResult, i*0.35f+delay);
                if (IsSpeedUp(id, _SpinResult)) {
                    delay += rotationRules.X2_CONSTANT_TIME;
                }
            }
        }

        private void DoErrorStop() {
            if (Status == SpinState.STATUS_STOPING || Status == SpinState.STATUS_FAST_STOPING || Status == SpinState.STATUS_IDLE) {
                return;
            }
            Status = SpinState.STATUS_STOPING;
            // The reels land on the theme's simulated result. _SpinResult stays null, so
            // OnColumnStoped later passes null to OnStopedRotation.
            SpinResult result = SimulatedData.GetCurrentThemeSimulatedResult();
            for (int i = 0; i < CurRotationGroups.Count; i++) {
                rotationGroupList[CurRotationGroups[i]].NormalStopWithResult(result, 0);
            }
        }

        protected virtual void OnStartRotation() {

        }

        protected virtual void OnStopedRotation(SpinResult result) {
            
            Status = SpinState.STATUS_IDLE;
            ThemeController.Instance.OnRotationStoped(result);
        }

        public virtual void OnColumnStoped(int groupID) {
            // Needs the set created by StartRotation. The spin ends when the number of distinct
            // reported ids equals the number of spinning groups.
            stopedColumns.Add(groupID);
            if (stopedColumns.Count == CurRotationGroups.Count) {
                Debug.Log("已经全部停止");
                OnStopedRotation(_SpinResult);
            }
        }

        public virtual RotationGroup GetRotationGroup(int groupId) {
            return rotationGroupList[groupId];
        }

        public virtual RotationUnit GetRotationUnit(int group_id) {
            foreach (var group in rotationGroupList) {
                // Asks each group in turn, and the first non-null unit wins.
                var target = group.GetRotationUnit(group_id);
                if(target != null) {
                    return target;
                }
            }
            // Throws rather than returning null when no group has the unit.
            throw new Exception("Rotation Unit Not Found, column: "+group_id);
        }

        protected virtual bool IsSpeedUp(int column, SpinResult result) {
            if (result == null) {
                return false;
            }
            // The group id is passed on as the column when looking up the unit.
            return GetRotationUnit(column).IsSpeedUp(column, result);
        }

        public virtual void OnSpinExit() {
            foreach (var rotationGroup in rotationGroupList) {
                rotationGroup.OnSpinExit();
            }
        }

        /// <summary>
        /// 获取当前指定col, row下面的ItemImage对象
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public virtual ItemImage GetItemImage(int column, int row) {
            // Coordinates outside the GetColumns by GetRows grid give null without searching the
            // groups.
            if (column < 0 || column > GetColumns() - 1 || row < 0 || row > GetRows() - 1) {
                return null;
            }
            foreach (var rotationGroup in rotationGroupList) {
                ItemImage symbol = rotationGroup.GetItemImage(column, row);
                if (symbol != null) {
                    return symbol;
                }
            }
            return null;
        }

        public ItemImage GetMultiplierItemImage(int column, int row) {
            foreach (var rotationGroup in rotationGroupList) {
                ItemImage symbol = rotationGroup.GetMultiplierItemImage(column, row);
                if (symbol != null) {
                    return symbol;
                }
            }
            return null;
        }

        public List<ItemImage> FindItemImageList(int itemID) {
            List<ItemImage> list = new List<ItemImage>();
            foreach (var rotationGroup in rotationGroupList) {
                list.AddRange(rotationGroup.FindItemImageList(itemID));
            }
            return list;
        }

        public List<ItemImage> GetItemImageList(int column) {
            List<ItemImage> list = new List<ItemImage>();
            foreach (var rotationGroup in rotationGroupList) {
                list.AddRange(rotationGroup.GetItemImageList(column));
            }
            return list;
        }

        public void ReplaceFreeSpinItemList() {
        }

        protected void SetZindex(List<ItemImage> itemImageList) {
            List<ItemImage> sortedItemImageList = new List<ItemImage>();
            foreach(var img in itemImageList) {
                sortedItemImageList.Add(img);
            }
            // Sorted ascending by ZindexComparer, then each image in turn becomes last sibling.
            // The highest Zindex ends up drawn on top, and on ties the higher row does.
            sortedItemImageList.Sort(new ItemImage.ZindexComparer());
            foreach (var img in sortedItemImageList) {
                img.Image.transform.SetAsLastSibling();
            }
        }

        public List<ItemImage> GetItemImageList() {
            List<ItemImage> list = new List<ItemImage>();
            foreach (var rotationGroup in rotationGroupList) {
                list.AddRange(rotationGroup.GetItemImageList());
            }
            return list;
        }

        public ItemImage GetItemImage(Position position) {
            return GetItemImage(position.Column, position.Row);
        }

        public ItemImage RePlaceItemImage(int col, int row, int targetId) {
            // Finds the unit by the "col_" plus column name only, so the row matters only inside
            // the unit.
            RotationUnit unit = GetRotationUnit(col, row);
            ItemImage result = unit.RePlaceItemImage(row, targetId);                       
            return result;
        }

        public void PushIntoBackend(ItemImage itemImage) {
            RotationUnit unit = GetRotationUnit(itemImage.Column, itemImage.Row);
            unit.AttachSymbol(itemImage);
        }

        public void ReplaceItemImageOnChangeScene(int originId, int currentId) {
            // Any exception is logged and not rethrown. Images changed before the failure keep
            // their new sprite and Item.
            try {
                var itemImageList = FindItemImageList(originId);
                foreach (var itemImage in itemImageList) {
                    itemImage.Image.sprite = SlotsResourcesLoader.GetSymbolSprite(currentId);
                    itemImage.Image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(currentId);
                    itemImage.Image.SetNativeSize();
                    Item item = new Item(SlotsResourcesLoader.GetSymbol(currentId));
                    itemImage.ReplaceItem(item);
                }
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }

        public ItemImage CreateSymbol(int column, int row, int itemID, ItemImage itemImage) {
            // Created beside the given image under the same parent and at its world position. As
            // last sibling it draws over the original. The new ItemImage is not registered with
            // any group.
            Image symbol = Instantiate(SlotsPrefabs.image, itemImage.Image.transform.parent);
            symbol.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(itemID);
            symbol.name = "image_" + column + "_" + row;
            symbol.SetNativeSize();
            symbol.transform.position = itemImage.Image.transform.position;
            symbol.transform.SetAsLastSibling();
            Item item = new Item(SlotsResourcesLoader.GetSymbol(itemID));
            ItemImage result = new ItemImage(item, symbol, column, row);
            return result;
        }

        public ItemImage CreateSymbol(ItemImage itemImage) {
            return CreateSymbol(itemImage.Column, itemImage.Row, itemImage.Item.symbol.ItemID);
        }

        public virtual void ReSetContainer() {
            foreach (var rotationGroup in rotationGroupList) {
                rotationGroup.ReCreateSymbol();
            }
        }

        public virtual void ReSetContainer(List<int> colList) {
            foreach (var col in colList) {
                // Only the unit found for each listed column recreates its symbols.
                GetRotationUnit(col, 0).ReCreateSymbol();
            }
        }

        public void ReDrawColOnSwitchNormalSpin() {
            foreach (var rotationGroup in rotationGroupList) {
                rotationGroup.ReDrawColOnSwitchNormalSpin();
            }
        }
        public virtual void DestroyContainers() {
            var transforms = transform.childCount;
            // DestroyImmediate removes the child at once, so the next child moves to index 0. The
            // count is taken once before the loop.
            for (var i = 0; i < transforms; i++) {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            // Instance is cleared only when the theme session is exiting.
            if (ThemeSession.IsExit) {
                Instance = null;
            }
        }
    }
}
