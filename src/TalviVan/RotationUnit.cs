/*
 * Drives one spinning slot column: three stacked panels of symbol images scroll downward, and each
 * panel that drops below the viewport is refilled with random symbols and moved back above the
 * others, so the strip appears endless. Update runs a per-frame state machine held in
 * rotationRules (idle, wind-up, constant speed, optional double-speed, stopping, bounce back,
 * stopped) and moves every panel by the current speed. A stop is armed by NormalStopWithResult or
 * FastStopWithResult, which store the spin result and a stop time. When that time passes, a
 * subclass-built result panel is brought to its stop position, overshoots by a back distance,
 * bounces back, and the owning group is told the column has stopped. Filler symbols come from
 * per-column strips in a theme JSON resource when present, or from SpinResultBuilder otherwise.
 */
using LitJson;
using PritaTra;
using EvleRio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace TalviVan
{
    /// <summary>
    /// Base component for one column; the methods that throw NotImplementedException (unit id,
    /// column, rotation mode, result panel and stop position, image lookups) must be overridden,
    /// because Awake, Update and CreateSymbolGroup call several of them.
    /// </summary>
    public class RotationUnit : MonoBehaviour
    {
        /// <summary>
        /// Number of panels cycled through by MoveDistance and TryToMoveTop; Init sizes both panel
        /// arrays with it.
        /// </summary>
        public const int ROTATION_CELL_COUNT = 3;
        /// <summary>
        /// Row count passed to SpinResultBuilder.RandomColumn and used to centre the stopped column
        /// in GetOffsetRows.
        /// </summary>
        protected int rows { get; set; }
        protected ThemeConfig themeConfig = ThemeConfigPool.GetCurrentConfig();
        /// <summary>
        /// Supplies the scatter land sounds used for stop sounds and for deciding whether symbol 0
        /// gets an appear animation.
        /// </summary>
        protected IRotationUnitHelper helper = SlotsClasses.GetDefault().GetRotationUnitHelperInst();
        /// <summary>
        /// Symbol images per panel, indexed like RotationCells; CreateSymbolGroup writes the slot
        /// of the panel it fills.
        /// </summary>
        public List<ItemImage>[] ItemImageListArray
        {
            get;
            protected set;
        }

        public List<ItemImage> MultiplierItemImageList { get; set; }

        /// <summary>
        /// Notified through OnUnitStoped once this column has fully stopped.
        /// </summary>
        public RotationGroup current_group;

        /// <summary>
        /// Viewport height in local units; it sets the recycle line in GetViewPortBottomY and the
        /// resting height of the result panel.
        /// </summary>
        protected float viewPortHeight;
        /// <summary>
        /// Height of one symbol row; a symbol spanning N rows is N times this tall.
        /// </summary>
        protected float row_Height;
        protected float PanelContainer_BottomPosY;

        /// <summary>
        /// The panels that scroll; every slot is dereferenced each moving frame, so all of them
        /// must be assigned before the column starts moving.
        /// </summary>
        public GameObject[] RotationCells;
        public RotationRules rotationRules;

        /// <summary>
        /// Result of the current spin; OnStarted clears it and the stop calls set it, and the
        /// constant-speed state will not begin stopping while it is null.
        /// </summary>
        protected SpinResult _SpinResult = null;
        /// <summary>
        /// Items GetColumnItems falls back on when no spin result is stored.
        /// </summary>
        protected List<Item> _RandomItemList;

        /// <summary>
        /// Extra width added to each panel beyond the item width; Awake sets it to 10.
        /// </summary>
        protected int ReservedSize { get; set; }

        /// <summary>
        /// Per-column filler strips, each a list of symbol ids; left null when the theme resource
        /// lacks either section, which switches filler generation to SpinResultBuilder.
        /// </summary>
        protected List<List<int>> normalRotationConfig;
        protected List<List<int>> freeRotationConfig;

        /// <summary>
        /// Index of the next strip to use; it wraps to 0 after the last strip.
        /// </summary>
        protected int normalRotationIndex;
        protected int freeRotationIndex;
        /// <summary>
        /// Sums the row spans of the symbols, e.g. one 2-row symbol and two 1-row symbols give 4.
        /// </summary>
        public static int GetTotalRows(List<Item> itemList)
        {
            int rows = 0;
            foreach (Item item in itemList)
            {
                rows += item.symbol.Rows;
            }
            return rows;
        }

        public virtual int GetUnitId()
        {
            throw new System.NotImplementedException();
        }

        public virtual int GetColumn()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns how many rows the result column must be shifted so its visible rows line up with
        /// the viewport. Example: rows = 3, five 1-row items with no OffsetRows gives -1.5 + 2.5 -
        /// 0 = 1 row; GetTargetPositionYWhenStoped multiplies this by row_Height.
        /// </summary>
        protected virtual float GetOffsetRows(List<Item> itemList)
        {
            int offsetRows = 0;
            foreach (Item item in itemList)
            {
                offsetRows += item.OffsetRows;
            }
            int totalRows = GetTotalRows(itemList);
            return -rows / 2f + totalRows / 2f - offsetRows;
        }

        /// <summary>
        /// GetRotationMode is virtual and throws in this class, so a subclass must override it or
        /// Awake fails before rotationRules exists.
        /// </summary>
        protected virtual void Awake()
        {
            MultiplierItemImageList = new List<ItemImage>();
            ReservedSize = 10;
            rotationRules = new RotationRules(GetRotationMode());
        }

        protected virtual RotationMode GetRotationMode()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Creates the two panel arrays empty, with three null slots each; the panels themselves
        /// are assigned afterwards.
        /// </summary>
        public virtual void Init()
        {
            // The strips are read by column, which the controller sets after Awake and before Init.
            ReadRotationConfig();
            RotationCells = new GameObject[ROTATION_CELL_COUNT];
            ItemImageListArray = new List<ItemImage>[ROTATION_CELL_COUNT];
            CalculateX2SpeedFrameScale();
        }

        /// <summary>
        /// Loads the rotation resource for the current non-VIP theme name in lower case. Both a
        /// "normal" and a "free" section must hold an entry for this column; if either is missing
        /// both configs stay null and random columns are used.
        /// </summary>
        protected virtual void ReadRotationConfig()
        {
            JsonData jsonData = SlotsResourcesLoader.ThemeResourcesLoader.GetJsonData("slots__" + ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() + "__rotation");
            if (jsonData != null)
            {
                JsonData normalJson = JsonUtil.GetJsonData(jsonData, "normal");
                // Each section is an array indexed by column, so this picks the strip list for
                // this column.
                normalJson = normalJson == null ? null : normalJson[GetColumn()];
                JsonData freeJson = JsonUtil.GetJsonData(jsonData, "free");
                freeJson = freeJson == null ? null : freeJson[GetColumn()];

                if (normalJson == null || freeJson == null)
                {
                    return;
                }
                normalRotationConfig = BuildRotationConfig(normalJson);
                freeRotationConfig = BuildRotationConfig(freeJson);

                // Filling starts at a random strip rather than always at the first one.
                normalRotationIndex = UnityEngine.Random.Range(0, normalRotationConfig.Count);
                freeRotationIndex = UnityEngine.Random.Range(0, freeRotationConfig.Count);
            }
        }

        /// <summary>
        /// Converts a JSON array of arrays of numbers into nested int lists, keeping their order;
        /// an empty JSON array gives an empty list.
        /// </summary>
        private List<List<int>> BuildRotationConfig(JsonData jsonData)
        {
            List<List<int>> result = new List<List<int>>();
            for (int i = 0; i < jsonData.Count; i++)
            {
                List<int> list = new List<int>();
                for (int j = 0; j < jsonData[i].Count; j++)
                {
                    list.Add((int)jsonData[i][j]);
                }
                result.Add(list);
            }
            return result;
        }

        protected Vector3 x2SpeedFrameScale;
        /// <summary>
        /// Scales the double-speed frame effect to this theme's reel size; with Item_width 200 and
        /// a 600-high viewport the scale is about (0.797, 0.884, 0).
        /// </summary>
        protected virtual void CalculateX2SpeedFrameScale()
        {
            //x2速特效设计基于1280*720，reel圆角矩形view_ports era_3下  width=251 height=679， 此处records_3背景和角落图形（除去shadow+stroke为445*679），基于era_3以上尺寸做特效的缩放比例
            float widthRatio = ThemeConfigPool.GetCurrentConfig().rotation.Item_width / (251f);
            float heightRatio = (ThemeConfigPool.GetCurrentConfig().UI.view_ports.Height / 679f);
            x2SpeedFrameScale = new Vector3(widthRatio, heightRatio, 0f);
        }

        protected virtual void Start()
        {
        }

        /// <summary>
        /// Per-frame state machine; the switch only changes state and speed, and the movement block
        /// after it applies the speed. A positive speed moves the panels down and a negative one
        /// moves them up.
        /// </summary>
        private void Update()
        {
            switch (rotationRules.rotationState)
            {
                case RotationState.IDLE:
                    // The start time is compared in seconds, so IDLE holds until the scheduled
                    // start; OnStoped pushes it a year ahead to keep a stopped column idle.
                    if (TimeUtils.GetCurrentSeconds() > rotationRules._rotationStartTime)
                    {
                        rotationRules.rotationState = RotationState.STARTED;
                        rotationRules._startedTime = TimeUtils.GetMilliSeconds();
                        // The wind-up speed is negative, so the panels first move up briefly
                        // before the constant downward spin.
                        rotationRules._currentSpeed = -rotationRules.INIT_SPEED;
                        OnStarted();
                    }
                    break;
                case RotationState.STARTED:
                    if (TimeUtils.GetTimePassSeconds(rotationRules._startedTime) > rotationRules.START_TIME_INTERVAL)
                    {
                        rotationRules.rotationState = RotationState.CONSTANT_SPEED;
                        rotationRules._currentSpeed = rotationRules.CONSTANT_SPEED;
                    }
                    break;
                case RotationState.CONSTANT_SPEED:
                    // The stop only begins once both the stop time has passed and a result has
                    // been stored.
                    if (TimeUtils.GetCurrentSeconds() > rotationRules._rotationStopTime && _SpinResult != null)
                    {
                        // A fast stop skips the double-speed check and goes straight to stopping.
                        if (rotationRules.stopMode == StopMode.FastStop)
                        {
                            OnStopping();
                        }
                        else
                        {
                            // For a normal stop the subclass decides whether this column first
                            // spins at double speed for X2_CONSTANT_TIME.
                            if (IsSpeedUp(GetUnitId(), _SpinResult))
                            {
                                OnX2Speed();
                            }
                            else
                            {
                                OnStopping();
                            }
                        }
                    }
                    break;
                case RotationState.X2_CONSTANT_SPEED:
                    if (TimeUtils.GetTimePassSeconds(rotationRules._x2SpeedTime) > rotationRules.X2_CONSTANT_TIME)
                    {
                        OnStopping();
                    }
                    break;
                case RotationState.STOPPING:
                    // Stopping ends when the result panel has gone past its stop height by the
                    // back distance, which leaves room for the bounce.
                    if (GetResultGameObject().transform.localPosition.y <= GetResultStopPosition().y - GetBackDistance())
                    {
                        OnAlmostStoped();
                    }
                    break;
                // OnRotationBack checks each frame whether the result panel has climbed back to
                // its stop height.
                case RotationState.BACK:
                    OnRotationBack();
                    break;
                // Runs OnStoped once, since OnStoped switches the state back to IDLE.
                case RotationState.STOPED:
                    OnStoped(_SpinResult);
                    break;
                case RotationState.EXIT:
                    break;
                default:
                    break;
            }
            // Panels are not moved while idle or stopped, or when the speed is close to zero; the
            // EXIT state still moves them if a speed is left.
            if (Math.Abs(rotationRules._currentSpeed) > 0.0001f && rotationRules.rotationState != RotationState.IDLE && rotationRules.rotationState != RotationState.STOPED)
            {
                float distance = Time.deltaTime * rotationRules._currentSpeed;
                if (rotationRules.rotationState == RotationState.STOPPING)
                {
                    // Clamps the last stopping step so the panel cannot jump far past the
                    // overshoot line. Example: result at y = 100, stop y = 0, back distance 20
                    // gives distance 121, which lands at -21, just below the -20 line, so the
                    // STOPPING check fires next frame.
                    if (GetResultGameObject().transform.localPosition.y - distance < GetResultStopPosition().y - GetBackDistance())
                    {
                        distance = GetResultGameObject().transform.localPosition.y - GetResultStopPosition().y + GetBackDistance() + 1.0f;
                    }
                }
                MoveDistance(distance);
            }
        }

        /// <summary>
        /// Starts stopping: the subclass builds the result panel, then the speed is chosen so the
        /// panel covers its remaining distance in _stoppingTime, but never below MIN_SPEED.
        /// </summary>
        protected void OnStopping()
        {
            rotationRules.rotationState = RotationState.STOPPING;
            // The result panel must exist before GetResultStopSpeed, which reads its position.
            ResultGameObject = CreateResultGameObject();
            RemoveInvisibleSymbols();
            rotationRules._stoppingSpeed = GetResultStopSpeed();
            rotationRules._currentSpeed = (rotationRules._stoppingSpeed > rotationRules.MIN_SPEED) ? rotationRules._stoppingSpeed : rotationRules.MIN_SPEED;
        }

        protected virtual void RemoveInvisibleSymbols() { }

        /// <summary>
        /// Fills a panel with one image per item and sizes the panel to the items' total rows.
        /// Items are placed bottom-up from the last one, so item 0 ends at the top. With three
        /// 1-row items and row_Height 200 the panel is 600 high and the centres are 200, 0 and -200
        /// for items 0, 1 and 2. The panel must be one of RotationCells, because its index selects
        /// the slot written in ItemImageListArray.
        /// </summary>
        protected virtual List<ItemImage> CreateSymbolGroup(GameObject panel, List<Item> itemList)
        {
            float panelHeight = GetTotalRows(itemList) * row_Height;
            // Panel width is the theme item width plus ReservedSize.
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(ThemeConfigPool.GetCurrentConfig().rotation.Item_width + ReservedSize, panelHeight);
            List<ItemImage> symbolList = new List<ItemImage>();
            bool createNewImage = panel.transform.childCount != itemList.Count;
            createNewImage = true;

            if (createNewImage)
            {
                TranformHelper.DestroyChild(panel.transform);
            }

            // Starts at the panel's bottom edge, since the panel's pivot is at its centre.
            float symbolOffsetY = -panelHeight / 2f;
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                Item item = itemList[i];
                float symbolHeight = item.symbol.Rows * row_Height;
                UnityEngine.UI.Image image;
                if (createNewImage)
                {
                    image = GameObject.Instantiate(SlotsPrefabs.image, panel.transform);
                    image.name = panel.name + "_item_" + i;
                }
                else
                {
                    image = panel.transform.GetChild(i).GetComponent<UnityEngine.UI.Image>();
                    image.transform.localRotation = Quaternion.identity;
                }

                image.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
                image.overrideSprite = image.sprite;
                image.color = Color.white;

                // The fade call with duration 0 resets the image to full opacity at once, clearing
                // any fade left from earlier use.
                Painter.FadeInSelf(image.transform, 1.0f, 0f);
                image.SetNativeSize();

                image.transform.localPosition = new Vector3(0f, symbolOffsetY + symbolHeight / 2f, 0f);
                symbolOffsetY += symbolHeight;
                image.transform.localScale = new Vector3(1f, 1f, 1f);
                symbolList.Add(new ItemImage(item, image, GetUnitId(), i));
            }
            // Sibling order is set from the ZindexComparer before the list is reversed; SetZindex
            // does not depend on list order.
            SetZindex(symbolList);
            // Reversing makes list index match item index, top symbol first.
            symbolList.Reverse();

            int panelIndex = GetPanelIndex(panel);
            ItemImageListArray[panelIndex] = symbolList;

            return symbolList;
        }

        /// <summary>
        /// Returns the highest panel; on equal heights the lowest array index wins.
        /// </summary>
        protected GameObject GetTopPanel()
        {
            int topIndex = 0;
            for (int i = 1; i < RotationCells.Length; ++i)
            {
                if (RotationCells[i].transform.localPosition.y > RotationCells[topIndex].transform.localPosition.y)
                {
                    topIndex = i;
                }
            }
            return RotationCells[topIndex];
        }

        protected virtual GameObject CreateResultGameObject()
        {
            throw new System.NotImplementedException("You need implement this method!");
        }

        protected virtual Vector3 GetResultStopPosition()
        {
            throw new System.NotImplementedException("You need implement this method!");
        }

        /// <summary>
        /// Set by OnStopping from CreateResultGameObject; FastStopWithResult uses a null value to
        /// tell that stopping has not begun.
        /// </summary>
        protected GameObject ResultGameObject;
        protected GameObject GetResultGameObject()
        {
            return ResultGameObject;
        }

        /// <summary>
        /// Speed needed to reach the overshoot line in _stoppingTime. Example: panel at y = 500,
        /// stop y = 0, back distance 20, time 0.4 gives 520 / 0.4 = 1300 units per second.
        /// </summary>
        protected virtual float GetResultStopSpeed()
        {
            float distance = ResultGameObject.transform.localPosition.y - GetResultStopPosition().y + GetBackDistance();
            return distance / rotationRules._stoppingTime;
        }

        /// <summary>
        /// Overshoot below the stop height before the bounce; fast stops use their own distance.
        /// </summary>
        private float GetBackDistance()
        {
            return rotationRules.stopMode == StopMode.FastStop ? rotationRules.FAST_STOP_BACK_DISTANCE : rotationRules.BACK_DISTANCE;
        }

        /// <summary>
        /// Bounce phase: once the result panel is back at or above its stop height, speed is zeroed
        /// and the state becomes STOPED.
        /// </summary>
        protected virtual void OnRotationBack()
        {
            if (GetResultGameObject().transform.localPosition.y >= GetResultStopPosition().y)
            {
                rotationRules.rotationState = RotationState.STOPED;
                rotationRules._currentSpeed = 0f;
            }
        }

        /// <summary>
        /// Called when the overshoot line is reached; switches to the bounce speed and plays the
        /// landing animation and sound once.
        /// </summary>
        protected virtual void OnAlmostStoped()
        {
            rotationRules.rotationState = RotationState.BACK;
            rotationRules._currentSpeed = rotationRules.BACK_SPEED;
            PlayAppearAnimation();
            PlayStopSound();
        }
        public virtual bool IsSpeedUp(int column, SpinResult result)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Records the double-speed start time, which the X2_CONSTANT_SPEED branch of Update
        /// measures against, then plays the sound and the frame effect.
        /// </summary>
        protected virtual void OnX2Speed()
        {
            rotationRules.rotationState = RotationState.X2_CONSTANT_SPEED;
            rotationRules._currentSpeed = rotationRules.X2_CONSTANT_SPEED;
            rotationRules._x2SpeedTime = TimeUtils.GetMilliSeconds();
            SlotsSoundPlayer.Instance.Play2XSpeed(gameObject);
            StartCoroutine(PlaySpeedUpAnimation());
        }

        /// <summary>
        /// Puts the frame effect under this unit's grandparent, one viewport height below the unit,
        /// and plays it over half of X2_CONSTANT_TIME before destroying it.
        /// </summary>
        protected virtual IEnumerator PlaySpeedUpAnimation()
        {
            var config = ThemeConfigPool.GetCurrentConfig();

            var speed_up = GameObject.Instantiate(SlotsPrefabs.image, this.transform.parent.parent);
            speed_up.transform.localScale = x2SpeedFrameScale;
            speed_up.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - config.UI.view_ports.Height, this.transform.localPosition.z);
            var speedUpAnimation = SymbolAnimationBuilder.BuildFrameAnimation(speed_up, "baseSpeedUp");
            yield return StartCoroutine(speedUpAnimation.PlayAndWait(rotationRules.X2_CONSTANT_TIME / 2.0f, 0, 2));
            UnityEngine.GameObject.Destroy(speed_up.gameObject);
        }

        /// <summary>
        /// Ends the spin: halts, parks the column in IDLE with its start time a year away so Update
        /// will not restart it, snaps every panel to its final height and notifies the group.
        /// </summary>
        protected virtual void OnStoped(SpinResult result)
        {
            rotationRules._currentSpeed = 0f;
            rotationRules.rotationState = RotationState.IDLE;
            rotationRules._rotationStartTime = TimeUtils.GetCurrentSeconds() + 365 * 24 * 3600.0;
            foreach (var item in RotationCells)
            {
                // Panels are placed in array order, and a panel that is neither the result nor
                // right above it is stacked on its previous panel's position at that moment.
                item.transform.localPosition = GetTargetPositionYWhenStoped(item);
            }
            current_group.OnUnitStoped(GetUnitId());
        }

        /// <summary>
        /// Plays a 0.5 second appear animation on each symbol in this column; symbol id 0 is
        /// skipped unless the helper returns a scatter sound for this column and result.
        /// </summary>
        protected virtual void PlayAppearAnimation()
        {
            List<ItemImage> itemImageList = GetItemImageList();
            foreach (ItemImage itemImage in itemImageList)
            {
                if (itemImage != null)
                {
                    if (itemImage.Item.symbol.ItemID == 0 && string.IsNullOrEmpty(helper.GetScatterSound(_SpinResult, GetColumn())))
                    {
                        continue;
                    }
                    ISymbolAnimation anim = SymbolAnimationBuilder.BuildSymbolApperAnimation(itemImage);
                    if (anim != null)
                    {
                        anim.Play(0.5f, 0f, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Moves all panels down by distance (up if negative), then recycles the lowest panel if it
        /// has left the viewport; at most one panel is recycled per frame.
        /// </summary>
        private void MoveDistance(float distance)
        {
            foreach (GameObject cell in RotationCells)
            {
                cell.transform.localPosition = new Vector3(0, cell.transform.localPosition.y - distance, 0);
            }
            GameObject bottomCell = FindBottomCell();
            TryToMoveTop(bottomCell);
        }

        /// <summary>
        /// Lowest panel by local y; on equal heights the lowest array index wins.
        /// </summary>
        private GameObject FindBottomCell()
        {
            GameObject bottomCell = RotationCells[0];
            for (int i = 1; i < RotationCells.Length; ++i)
            {
                if (bottomCell.transform.localPosition.y > RotationCells[i].transform.localPosition.y)
                {
                    bottomCell = RotationCells[i];
                }
            }
            return bottomCell;
        }

        /// <summary>
        /// EXIT has no branch in Update, so the state machine stays put until the state is changed
        /// again.
        /// </summary>
        public void OnSpinExit()
        {
            rotationRules.rotationState = RotationState.EXIT;
        }

        public virtual void StartRotation(float startTime)
        {
            throw new System.NotImplementedException("You need implement this method!");
        }

        /// <summary>
        /// Clears the previous result when the spin begins, so a stop request must come after this
        /// point to be acted on.
        /// </summary>
        protected virtual void OnStarted()
        {
            _SpinResult = null;
        }

        /// <summary>
        /// Arms a normal stop: the result is stored and the stop fires timeLeft seconds from now in
        /// the constant-speed state. It is refused with an error log once stopping or double speed
        /// has begun or the column has stopped.
        /// </summary>
        public void NormalStopWithResult(SpinResult result, double timeLeft)
        {
            if (rotationRules.rotationState == RotationState.STOPPING || rotationRules.rotationState == RotationState.STOPED || rotationRules.rotationState == RotationState.X2_CONSTANT_SPEED)
            {
                Debug.LogError(GetUnitId() + ", Illegal spin state: " + rotationRules.rotationState);
                return;
            }
            _SpinResult = result;
            rotationRules.stopMode = StopMode.NormalStop;
            rotationRules._rotationStopTime = TimeUtils.GetCurrentSeconds() + timeLeft;
        }

        /// <summary>
        /// Arms a fast stop with dropTime as the stopping duration. It is ignored for a fixed unit,
        /// during double speed, after stopping, or when a fast stop is already set.
        /// </summary>
        public void FastStopWithResult(SpinResult result, float dropTime)
        {
            if (IsUnitFixed())
            {
                return;
            }
            if (rotationRules.rotationState == RotationState.X2_CONSTANT_SPEED)
            {
                return;
            }
            if (rotationRules.rotationState == RotationState.STOPED)
            {
                return;
            }
            if (rotationRules.stopMode == StopMode.FastStop)
            {
                return;
            }
            this._SpinResult = result;
            // _stoppingTime is what GetResultStopSpeed divides by, so it shapes the speed of the
            // remaining drop.
            rotationRules._stoppingTime = dropTime;
            rotationRules.stopMode = StopMode.FastStop;

            // No result panel yet: return to constant speed with a stop time FAST_STOP_BASE_TIME
            // short of dropTime; because the mode is now FastStop, Update goes straight to
            // OnStopping.
            if (GetResultGameObject() == null)
            {
                rotationRules.rotationState = RotationState.CONSTANT_SPEED;
                rotationRules._rotationStopTime = TimeUtils.GetCurrentSeconds() + dropTime - rotationRules.FAST_STOP_BASE_TIME;
                rotationRules._currentSpeed = rotationRules.CONSTANT_SPEED;
            }
            else if (rotationRules.rotationState != RotationState.BACK)
            {
                // Already stopping: the speed is only raised when the new drop time needs more
                // speed, never lowered; during the bounce nothing changes.
                rotationRules.rotationState = RotationState.STOPPING;
                if (GetResultStopSpeed() > rotationRules._stoppingSpeed)
                {
                    rotationRules._stoppingSpeed = GetResultStopSpeed();
                    rotationRules._currentSpeed = rotationRules._stoppingSpeed;
                }
                else
                {
                    // do nothing
                }
            }
        }

        /// <summary>
        /// Subclasses return true for columns that must not be fast-stopped.
        /// </summary>
        public virtual bool IsUnitFixed()
        {
            return false;
        }

        /// <summary>
        /// Viewport edges in panel space; with viewPortHeight 600 the top is -300 and the bottom
        /// -900.
        /// </summary>
        protected virtual float GetViewPortTopY()
        {
            return -viewPortHeight / 2;
        }

        protected virtual float GetViewPortBottomY()
        {
            return GetViewPortTopY() - viewPortHeight;
        }

        private List<UnityEngine.UI.Image> GetPanelImageList(int panelIndex)
        {
            List<UnityEngine.UI.Image> panelImageList = new List<UnityEngine.UI.Image>();
            foreach (var item in ItemImageListArray[panelIndex])
            {
                panelImageList.Add(item.Image);
            }
            return panelImageList;
        }

        /// <summary>
        /// Items shown on the given panel, in the top-first order CreateSymbolGroup stored them.
        /// </summary>
        protected List<Item> GetPanelItemList(int panelIndex)
        {
            List<Item> panelItemList = new List<Item>();
            foreach (var item in ItemImageListArray[panelIndex])
            {
                panelItemList.Add(item.Item);
            }
            return panelItemList;
        }

        /// <summary>
        /// Returns -1 when the object is not one of the panels.
        /// </summary>
        protected int GetPanelIndex(GameObject panel)
        {
            for (int i = 0; i < RotationCells.Length; ++i)
            {
                if (panel == RotationCells[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Panels form a ring where each one sits above the one before it; with three panels, panel
        /// 0's previous is panel 2.
        /// </summary>
        protected GameObject GetPrevPanel(GameObject panel)
        {
            int index = GetPanelIndex(panel);
            int prevIndex = (index - 1 + RotationCells.Length) % RotationCells.Length;
            return RotationCells[prevIndex];
        }

        /// <summary>
        /// Places the panel so its bottom edge touches the previous panel's top edge; e.g. previous
        /// at y = -600, both 600 high, gives y = 0.
        /// </summary>
        protected virtual Vector3 GetPanelPositionAccordingPrevOne(GameObject panel)
        {
            GameObject prevPanel = GetPrevPanel(panel);
            float prevHeight = prevPanel.GetComponent<RectTransform>().rect.height;
            float panelHeight = panel.GetComponent<RectTransform>().rect.height;
            float panelY = prevPanel.transform.localPosition.y + ((prevHeight + panelHeight) / 2);
            return new Vector3(0, panelY, 0);
        }

        /// <summary>
        /// Final height of a panel after the stop. The result panel sits at -viewPortHeight shifted
        /// by the column's row offset, the panel after it stacks on that target, and any other
        /// panel stacks on its previous panel's current position.
        /// </summary>
        protected virtual Vector3 GetTargetPositionYWhenStoped(GameObject panel)
        {
            float targetY = 0;
            // Uses the spin result's items when one is stored, otherwise the random items.
            List<Item> itemList = GetColumnItems();
            float offsetRows = GetOffsetRows(itemList) * row_Height;
            if (panel == GetResultGameObject())
            {
                targetY = -viewPortHeight + offsetRows;
            }
            else
            {
                GameObject prevPanel = GetPrevPanel(panel);
                float prevHeight = prevPanel.GetComponent<RectTransform>().rect.height;
                float panelHeight = panel.GetComponent<RectTransform>().rect.height;
                if (prevPanel == GetResultGameObject())
                {
                    targetY = -viewPortHeight + offsetRows + (prevHeight + panelHeight) / 2;
                }
                else
                {
                    targetY = prevPanel.transform.localPosition.y + ((prevHeight + panelHeight) / 2);
                }
            }
            return new Vector3(0, targetY, 0);
        }

        private Vector3 GetResultPositionYWhenStoped()
        {
            float targetY = 0;
            List<Item> itemList = GetColumnItems();
            float offsetRows = GetOffsetRows(itemList) * row_Height;
            targetY = -viewPortHeight + offsetRows;

            return new Vector3(0, targetY, 0);
        }

        /// <summary>
        /// Recycles a panel once its top edge is at or below the viewport bottom: leftover
        /// components and child objects are removed, new random symbols are created and the panel
        /// is moved above its previous panel.
        /// </summary>
        protected virtual void TryToMoveTop(GameObject panel)
        {
            float panelTopY = panel.transform.localPosition.y + 0.5f * panel.GetComponent<RectTransform>().rect.height;
            if (panelTopY <= GetViewPortBottomY())
            {
                // Extra components are removed before new symbols are made; CreateSymbolGroup then
                // destroys and rebuilds the panel's images.
                RemoveAllComponentInPanelChild(panel.transform);
                DestroyPanelImageChild(panel.transform);
                CreateRandomSymbolGroup(panel);
                panel.transform.localPosition = GetPanelPositionAccordingPrevOne(panel);
            }
        }

        /// <summary>
        /// True for the rightmost column of the current theme.
        /// </summary>
        private bool IsLastColumn()
        {
            return GetColumn() == ThemeConfigPool.GetCurrentConfig().Columns - 1;
        }

        /// <summary>
        /// Landing sound: a normal stop plays the scatter land sound or, if none, the column's stop
        /// sound; a fast stop plays only on the last column, so a fast stop of all columns sounds
        /// once. Nothing plays without a result.
        /// </summary>
        protected virtual void PlayStopSound()
        {
            if (_SpinResult == null)
            {
                return;
            }
            if (rotationRules.stopMode == StopMode.NormalStop)
            {
                string dropSound = GetLandSound(_SpinResult);
                if (!string.IsNullOrEmpty(dropSound))
                {
                    SlotsSoundPlayer.Instance.PlayLandSound(dropSound, gameObject);
                }
                else
                {
                    SlotsSoundPlayer.Instance.PlayColumnStopSound(GetColumn(), gameObject);
                }
            }
            else if (rotationRules.stopMode == StopMode.FastStop && IsLastColumn())
            {
                string dropSound = GetFastStopLandSound(_SpinResult);
                if (!string.IsNullOrEmpty(dropSound))
                {
                    SlotsSoundPlayer.Instance.PlayLandSound(dropSound, gameObject);
                }
                else
                {
                    SlotsSoundPlayer.Instance.PlayColumnStopSound(GetColumn(), gameObject);
                }
            }
        }

        protected virtual void Ani_SpecialItemsWhenVisible(List<Item> itemList)
        {
        }

        /// <summary>
        /// Default special symbol is id 0; subclasses can widen this.
        /// </summary>
        protected virtual bool IsSpecialItem(int itemId)
        {
            return itemId == 0;
        }

        public void SetSpinMode(SpinMode mode)
        {
            rotationRules.spinMode = mode;
        }

        /// <summary>
        /// Spawns the fast spin prefab under this unit and loads the frame sprites from Resources,
        /// leaving out the one named kuang_22.
        /// </summary>
        protected virtual void PlayFastSpinAnimation(int cloumn)
        {
            GameObject go = GameObject.Instantiate(SlotsPrefabs.FastSpin, transform);
            go.transform.localPosition = this.transform.transform.localPosition;
            List<Sprite> spriteList = new List<Sprite>();
            Sprite[] spriteArray = Resources.LoadAll<Sprite>("res/slots/basics/animation/kuang");
            for (int i = 0; i < spriteArray.Length; i++)
            {
                if (!spriteArray[i].name.Equals("kuang_22"))
                {
                    spriteList.Add(spriteArray[i]);
                }
            }
        }

        /// <summary>
        /// Items for the stopped layout: the stored spin result's list for this unit when present,
        /// otherwise _RandomItemList.
        /// </summary>
        protected virtual List<Item> GetColumnItems()
        {
            if (_SpinResult == null)
            {
                return _RandomItemList;
            }
            return _SpinResult.GetItemList(GetUnitId());
        }

        public RotationState GetRotationState()
        {
            return rotationRules.rotationState;
        }

        /// <summary>
        /// Orders drawing by re-appending each image as last sibling in ZindexComparer order, so
        /// the last one in that order is drawn on top; the caller's list is left as it was.
        /// </summary>
        protected void SetZindex(List<ItemImage> itemImageList)
        {
            List<ItemImage> sortedList = new List<ItemImage>();
            foreach (var itemImage in itemImageList)
            {
                sortedList.Add(itemImage);
            }
            sortedList.Sort(new ItemImage.ZindexComparer());

            foreach (var itemImage in sortedList)
            {
                itemImage.Image.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Hook for result symbols; with no result it does nothing, otherwise it attaches
        /// multiplier overlays.
        /// </summary>
        protected virtual void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            if (spinResult == null)
            {
                return;
            }

            InitMultiplierItemImage(spinResult);
        }

        /// <summary>
        /// For each multiplier in this unit's column, adds an image as the last child of that row's
        /// symbol and records it. The list is not cleared here, so entries add up over calls, and
        /// any exception is logged and ends the loop.
        /// </summary>
        protected virtual void InitMultiplierItemImage(SpinResult spinResult)
        {
            try
            {
                foreach (var item in spinResult.MultiplierItems)
                {
                    if (item.Column == GetUnitId())
                    {
                        ItemImage targetItemImage = GetItemImage(item.Row);
                        UnityEngine.UI.Image multiplier = UnityEngine.GameObject.Instantiate(SlotsPrefabs.image, targetItemImage.Image.transform);
                        multiplier.gameObject.transform.SetAsLastSibling();

                        var itemSymbol = SlotsResourcesLoader.GetSymbol(item.GetItemID());

                        // When the symbol lookup fails the overlay is still created and recorded,
                        // with no sprite assigned.
                        if (itemSymbol != null)
                        {
                            multiplier.sprite = SlotsResourcesLoader.GetSymbolSprite(itemSymbol.ItemID);
                            multiplier.SetNativeSize();
                        }

                        ItemImage itemImage = new ItemImage(new Item(itemSymbol), multiplier, item.Column, item.Row);

                        MultiplierItemImageList.Add(itemImage);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        public virtual ItemImage GetItemImage(int row)
        {
            throw new System.NotImplementedException("You need implement this method!");
        }
        /// <summary>
        /// Returns the first recorded multiplier overlay for the row, or null when none matches.
        /// </summary>
        public ItemImage GetMultiplierItemImage(int row)
        {
            foreach (var itemImage in MultiplierItemImageList)
            {
                if (itemImage.Row == row)
                {
                    return itemImage;
                }
            }
            return null;
        }

        public virtual List<ItemImage> FindItemImageList(int itemID)
        {
            throw new System.NotImplementedException("You need implement this method!");
        }

        public virtual List<ItemImage> GetItemImageList()
        {
            throw new System.NotImplementedException("You need implement this method!");
        }

        public virtual void AttachSymbol(ItemImage itemImage)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Refills every panel except the lowest one with new random symbols; empty slots are
        /// skipped.
        /// </summary>
        public virtual void ReCreateSymbol()
        {
            // replace other two cell which is invisible
            GameObject visibleGameObject = FindBottomCell();
            for (int i = 0; i < RotationCells.Length; ++i)
            {
                if (RotationCells[i] == null || RotationCells[i] == visibleGameObject)
                {
                    continue;
                }
                DestroyPanelImageChild(RotationCells[i].transform);
                CreateRandomSymbolGroup(RotationCells[i]);
            }
        }

        public virtual void ResetResult(SpinResult result)
        {
            throw new System.NotImplementedException();
        }

        public virtual void ResetResult(List<Item> items)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Same search as FindBottomCell: lowest y, lowest index on ties.
        /// </summary>
        protected GameObject FindBottomPanel()
        {
            int bottomIndex = 0;
            for (int i = 1; i < RotationCells.Length; ++i)
            {
                if (RotationCells[i].transform.localPosition.y < RotationCells[bottomIndex].transform.localPosition.y)
                {
                    bottomIndex = i;
                }
            }
            return RotationCells[bottomIndex];
        }

        public virtual ItemImage RePlaceItemImage(int row, int targetID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Rebuilds the column from the free spin hit result held by ThemeSession; the base
        /// ResetResult throws, so a subclass must override it.
        /// </summary>
        public virtual void ReSetColOnSwitchNormalSpin()
        {
            ResetResult(ThemeSession.Instance.HitFreeSpinResult);
        }
        protected virtual List<ItemImage> CreateRandomSymbol_OnSwitchNormal(GameObject panel)
        {
            return new List<ItemImage>();
        }

        /// <summary>
        /// Map of symbol id to replacement id applied to every filler column; empty by default.
        /// </summary>
        protected virtual Dictionary<int, int> GetReplaceItem()
        {
            return new Dictionary<int, int>();
        }

        protected virtual string GetLandSound(SpinResult spinResult)
        {
            return helper.GetScatterSound(spinResult, GetColumn());
        }
        protected virtual string GetFastStopLandSound(SpinResult spinResult)
        {
            return helper.GetFastStopScatterSound(spinResult);
        }

        protected virtual string GetStopLandSound(SpinResult spinResult)
        {
            return helper.GetScatterSound(spinResult, GetColumn());
        }

        /// <summary>
        /// Builds random items for the current mode and turns them into the panel's images.
        /// </summary>
        protected virtual List<ItemImage> CreateRandomSymbolGroup(GameObject panel)
        {
            List<Item> itemList = new List<Item>();
            itemList = CreateRandomItemGroup();
            return CreateSymbolGroup(panel, itemList);
        }

        /// <summary>
        /// Chooses the free or normal filler source each time a panel is refilled, so a mode change
        /// affects the next recycled panel.
        /// </summary>
        protected virtual List<Item> CreateRandomItemGroup()
        {
            List<Item> itemList = new List<Item>();
            if (ThemeSession.Instance.IsFreeSpin())
            {
                itemList = CreateRandomSymbolGroupInFreeSpin();
            }
            else
            {
                itemList = CreateRandomSymbolGroupInNormalSpin();
            }
            return itemList;
        }

        /// <summary>
        /// Takes the next strip when strips are loaded. A strip shorter than the theme row count
        /// logs an error, returns no items and leaves the index unchanged; otherwise the index
        /// advances and wraps, e.g. with 4 strips index 3 goes to 0. Then the replacement map is
        /// applied, so with {5: 7} every symbol 5 becomes 7.
        /// </summary>
        protected List<Item> CreateRandomSymbolGroupInNormalSpin()
        {
            List<Item> itemList = new List<Item>();
            Dictionary<int, int> replaces = GetReplaceItem();
            if (normalRotationConfig != null)
            {
                if (normalRotationConfig[normalRotationIndex].Count < ThemeConfigPool.GetCurrentConfig().Rows)
                {
                    Debug.LogError("Rotation配置不正确");
                }
                else
                {
                    foreach (int symbolId in normalRotationConfig[normalRotationIndex])
                    {
                        Item item = new Item(SlotsResourcesLoader.GetSymbol(symbolId));
                        itemList.Add(item);
                    }
                    normalRotationIndex++;
                    if (normalRotationIndex >= normalRotationConfig.Count)
                    {
                        normalRotationIndex = 0;
                    }
                }
            }
            else
            {
                // No strips loaded: a random column of rows items comes from SpinResultBuilder.
                itemList = SpinResultBuilder.RandomColumn(GetColumn(), rows);
            }
            if (replaces != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (replaces.ContainsKey(itemList[i].symbol.ItemID))
                    {
                        itemList[i] = new Item(SlotsResourcesLoader.GetSymbol(replaces[itemList[i].symbol.ItemID]));
                    }
                }
            }
            return itemList;
        }
        /// <summary>
        /// Same as the normal-spin builder but reads the free-spin strips and index, which advance
        /// separately from the normal ones.
        /// </summary>
        protected List<Item> CreateRandomSymbolGroupInFreeSpin()
        {
            List<Item> itemList = new List<Item>();
            Dictionary<int, int> replaces = GetReplaceItem();
            if (freeRotationConfig != null)
            {
                if (freeRotationConfig[freeRotationIndex].Count < ThemeConfigPool.GetCurrentConfig().Rows)
                {
                    Debug.LogError("Rotation配置不正确");
                }
                else
                {
                    foreach (int symbolId in freeRotationConfig[freeRotationIndex])
                    {
                        Item item = new Item(SlotsResourcesLoader.GetSymbol(symbolId));
                        itemList.Add(item);
                    }
                    freeRotationIndex++;
                    if (freeRotationIndex >= freeRotationConfig.Count)
                    {
                        freeRotationIndex = 0;
                    }
                }
            }
            else
            {
                itemList = SpinResultBuilder.RandomColumn(GetColumn(), rows);
            }
            if (replaces != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (replaces.ContainsKey(itemList[i].symbol.ItemID))
                    {
                        itemList[i] = new Item(SlotsResourcesLoader.GetSymbol(replaces[itemList[i].symbol.ItemID]));
                    }
                }
            }
            return itemList;
        }

        /// <summary>
        /// Destroys every child under the symbol image, leaving the image itself; returns early
        /// when it has none.
        /// </summary>
        protected void DestroyChildrenInItemImage(ItemImage itemImage)
        {
            Transform[] children = TranformHelper.FindChildrenNotItSelf(itemImage.Image.transform, false);
            if (children == null || children.Length == 0)
            {
                return;
            }
            for (int i = 0; i < children.Length; ++i)
            {
                GameObject.Destroy(children[i].gameObject);
            }
        }

        /// <summary>
        /// Clears the children of each symbol image in the panel, such as multiplier overlays; the
        /// symbol images themselves stay.
        /// </summary>
        protected void DestroyPanelImageChild(Transform panel)
        {
            foreach (Transform negaSymbol in panel.transform)
            {
                TranformHelper.DestroyChild(negaSymbol);
            }
        }

        /// <summary>
        /// Strips each symbol image down to Transform, Image and CanvasRenderer, removing
        /// components added during play before the panel is reused.
        /// </summary>
        protected void RemoveAllComponentInPanelChild(Transform panel)
        {
            foreach (Transform negaSymbol in panel.transform)
            {
                Component[] components = negaSymbol.GetComponents<Component>();
                foreach (Component component in components)
                {
                    if ((!(component is Transform)) && (!(component is UnityEngine.UI.Image)) && (!(component is CanvasRenderer)))
                    {
                        // Unity's Destroy takes effect at the end of the frame, so the components
                        // still exist for the rest of this frame.
                        GameObject.Destroy(component);
                    }
                }
            }
        }
    }
}
