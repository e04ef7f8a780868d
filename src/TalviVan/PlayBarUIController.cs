/*
 * Drives a slot theme's bottom bar: the bet or free-game text, per-line win text, free-spin
 * popups, fixed symbols during respin, and switching between classic and grid reel views. Awake
 * publishes the static Instance and resolves every UI reference by child name, and it loads the
 * theme's popup prefabs. Start then runs Init. Spin and feature code calls the public hooks around
 * each rotation and transition, and most are virtual so themes can override them. Displayed text
 * is read from ThemeSession.Instance. Popups are instantiated under TopView, with a component type
 * supplied by SlotsClasses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EvviRex;
using EvleRio;

namespace TalviVan
{
    /// <summary>
    /// 底栏。
    /// 包含当前总线注
    /// 倍率
    /// Free Spin
    /// 等UI元素
    /// </summary>
    public class PlayBarUIController : MonoBehaviour
    {

        /// <summary>
        /// Assigned in Awake and cleared in OnDestroy; only one bar is reachable at a time, and the
        /// last one to wake wins.
        /// </summary>
        public static PlayBarUIController Instance;

        /// <summary>
        /// The capitalised fields hold prefab templates loaded in InitUIHolder, and the lowercase
        /// fields below hold the last instances made from them. FreeSpinCountPanel and
        /// ChooseFreeSpinPanel load the same prefab path.
        /// </summary>
        public GameObject FreeSpinCountPanel;
        public GameObject ChooseFreeSpinPanel;
        public GameObject FreeSpinWinView;
        public GameObject FreeSpinRetriggerPanel;
        public GameObject choosePanel;
        public GameObject freeSpinCountPanel;
        public GameObject freeWinPanel;
        public GameObject freeRetriggerPanel;
        public Text RetriggerText;

        public Transform basePanel;
        public Transform TopView;

        /// <summary>
        /// view_1 and view_2 form the classic layout, and view_3 and view_4 form the grid layout.
        /// </summary>
        public Transform view_1;       //用于放置类似Great Canyon中的Text
        public Transform view_2;
        public Transform view_3;
        public Transform view_4;

        public Text topText;           //顶部文字
        public GameObject dark;
        public Text bottomText;        //底部文字
        public Text LineText;          //显示每条Line的中奖信息
        public Text AllLineCountText;  //显示全线类型的元素个数 
        public Text AllLineWinsText;   //显示全线类型的赢得倍率 
        public Image AllLineImage;//显示全线类型的元素图片

        /// <summary>
        /// 删除实例。
        /// </summary>
        private void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Runs before Start, so every reference is filled before Init or any external hook uses
        /// it; an override must call the base method.
        /// </summary>
        protected virtual void Awake()
        {
            Instance = this;
            InitUIHolder();
        }

        private void Start()
        {
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void Init()
        {

            // The promotion check runs only outside free spins, and a failure is logged so that
            // startup still completes.
            try
            {
                if (!ThemeSession.Instance.IsFreeSpin())
                {
                    ProductPromotion.GetInstance().CheckPromotion("enter_theme");
                }
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
            }
        }

        private void InitUIHolder()
        {
            // Each prefab path is the theme's resource name plus a fixed suffix under /prefabs.
            FreeSpinCountPanel = SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/trigger_free");
            ChooseFreeSpinPanel = SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/trigger_free");
            FreeSpinWinView = SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/statement_free");
            FreeSpinRetriggerPanel = SlotsResourcesLoader.ThemeResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/extra_trigger_free");
            RetriggerText = TranformHelper.FindTransformWithName(transform, "retrigger_text").GetComponent<Text>();
            basePanel = TranformHelper.FindTransformWithName(transform, "Base_Plane");

            // Looked up from the scene root, not from this bar, so popups sit above the reels.
            TopView = TranformHelper.FindRectTransformWithName(transform.root, "TopView");

            view_1 = TranformHelper.FindTransformWithName(transform, "View");
            view_2 = TranformHelper.FindTransformWithName(transform, "View_2");
            view_3 = TranformHelper.FindTransformWithName(transform, "View_3");
            view_4 = TranformHelper.FindTransformWithName(transform, "View_4");

            topText = TranformHelper.FindTransformWithName(transform, "top_text").GetComponent<ImageText>();
            // This rename runs before the "topText" lookup two lines below, so that lookup can
            // resolve to this same object.
            topText.name = "topText";
            // OnRotationStart and OnRotationStoped reach this component through
            // TopTextController.Instance.
            topText.gameObject.AddComponent<TopTextController>();
            bottomText = TranformHelper.FindTransformWithName(transform, "bottom_text").GetComponent<Text>();
            dark = TranformHelper.FindTransformWithName(transform, "topText").gameObject;

            LineText = TranformHelper.FindTransformWithName(transform, "line_text").GetComponent<Text>();
            AllLineCountText = TranformHelper.FindTransformWithName(transform, "all_line_text_count").GetComponent<Text>();
            AllLineWinsText = TranformHelper.FindTransformWithName(transform, "all_line_text_wins").GetComponent<Text>();
            LineText.name = "lineText";
            AllLineCountText.name = "allLineCountText";
            AllLineWinsText.name = "allLineWinsText";
            AllLineImage = TranformHelper.FindTransformWithName(transform, "all_line_image").GetComponent<Image>();
            AllLineImage.name = "allLineImage";
            // Hidden until SetLineText shows an all-line hit.
            AllLineImage.gameObject.SetActive(false);

        }

        //游戏开始
        public virtual void OnRotationStart()
        {
            // Free-game text is written only when no respin is pending. RefreshBetMultiplierText
            // then does nothing during free spins or respins, so at most one of the two writes the
            // bottom text.
            if (ThemeSession.Instance.IsFreeSpin() && !ThemeSession.Instance.HasReSpinLeft())
            {
                RefreshFreeTimeText();
            }

            RefreshBetMultiplierText();
            TopTextController.Instance.OnRotationStart();
        }

        //游戏结束
        public virtual void OnRotationStoped(SpinResult spinResult)
        {
            // Writes the game-over text only outside free spins and respins.
            SetGameOverText();
            TopTextController.Instance.OnRotationStoped();
        }

        /// <summary>
        /// 当切换线注时会触发此方法
        /// </summary>
        /// <param name="index"></param>
        public virtual void OnTotalBetChanged(int index)
        {
        }

        /// <summary>
        /// 进入Respin
        /// </summary>
        public virtual void SwitchReSpin(SpinResult spinResult)
        {
            SetBottomText("BONUS GAME WON!");
            // GetFixedItems returns an empty list in this class, so the base version only clears
            // the fixed symbols; themes supply the positions.
            FixItems(GetFixedItems(spinResult));
        }

        /// <summary>
        /// 固定元素
        /// </summary>
        protected virtual void FixItems(List<Position> itemListPos)
        {
            // A TopViewPort must exist in the scene.
            TopViewPort topViewPort = FindObjectOfType<TopViewPort>();
            // Old fixed images are cleared first, so repeated calls do not stack duplicate
            // symbols.
            topViewPort.DestroyFixedItemImages(null);
            foreach (Position position in itemListPos)
            {
                ItemImage itemImage = RotationController.Instance.GetItemImage(position);
                topViewPort.CreateSymbol(itemImage);
            }
        }

        protected virtual List<Position> GetFixedItems(SpinResult spinResult)
        {
            return new List<Position>();

        }

        /// <summary>
        /// 刷新retrigger次数
        /// </summary>
        public virtual void RefreshRetriggerTimes()
        {
            // For example, a count of 2 shows "Retrigger + 2"; zero or less clears the text.
            if (ThemeSession.Instance.RetriggerCount() > 0)
            {
                RetriggerText.text = "Retrigger + ";
                RetriggerText.text += ThemeSession.Instance.RetriggerCount();
            }
            else
                RetriggerText.text = string.Empty;
        }

        /// <summary>
        /// A null hit clears everything. A line length of -1 marks an all-line hit, which shows the
        /// symbol sprite, its count and its description. Any other hit shows only the line
        /// description, and each branch empties the other mode's fields.
        /// </summary>
        public virtual void SetLineText(IHitLine hitLine)
        {
            if (hitLine == null)
            {
                LineText.text = string.Empty;
                AllLineCountText.text = string.Empty;
                AllLineWinsText.text = string.Empty;
                AllLineImage.gameObject.SetActive(false);
            }
            else if (hitLine.GetLineLenth() == -1)
            {
                AllLineImage.gameObject.SetActive(true);
                AllLineImage.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(hitLine.GetItemID());
                AllLineImage.SetNativeSize();
                AllLineCountText.text = hitLine.GetItemCount().ToString();
                AllLineWinsText.text = hitLine.GetDesc();

                LineText.text = string.Empty;
            }
            else
            {
                LineText.text = hitLine.GetDesc();
                AllLineCountText.text = string.Empty;
                AllLineWinsText.text = string.Empty;
                AllLineImage.gameObject.SetActive(false);
            }
        }

        public void SetBottomText(string text)
        {
            bottomText.text = text;
        }

        /// <summary>
        /// 刷新倍率文字
        /// </summary>
        public void RefreshBetMultiplierText()
        {
            if (!ThemeSession.Instance.IsFreeSpin() && !ThemeSession.Instance.IsInRespin())
            {
                // For example, TotalBets 500 with Multiplier 50 shows "Bet multiplier 10".
                string text = "Bet multiplier " + (ThemeSession.Instance.TotalBets / ThemeSession.Instance.Multiplier);
                SetBottomText(text);
            }
        }

        /// <summary>
        /// 显示获取Free Spin后的弹板
        /// 比较特殊，不是用Dialog。
        /// </summary>
        public virtual void ShowFreeTriggerPanel(SpinResult result)
        {
            // Chooses the popup in this order: a choice offered outside free spins, then a count
            // of free spins, then a fallback. Because both prefab fields load the same path and
            // add the same component, every branch produces the same kind of popup, and only the
            // first one also refreshes the retrigger text.
            if (result.ChooseFreeSpin != 0 && !ThemeSession.Instance.IsFreeSpin())
            {
                ShowChooseFreePanel();
            }
            else if (result.FreeSpinCount > 0)
            {
                ShowTriggerFreeSpinCount(ThemeSession.Instance.FreeSpinCount());
            }
            else
            {
                choosePanel = Instantiate(ChooseFreeSpinPanel, TopView);
                choosePanel.AddComponent(SlotsClasses.GetDefault().GetTriggerFreeSpin());
            }
        }

        public void ShowTriggerFreeSpinCount(int freeCount)
        {
            freeSpinCountPanel = Instantiate(FreeSpinCountPanel, TopView);
            freeSpinCountPanel.AddComponent(SlotsClasses.GetDefault().GetTriggerFreeSpin());
        }

        public virtual void ShowRetriggerPanel(SpinResult result)
        {
            freeRetriggerPanel = Instantiate(FreeSpinRetriggerPanel, TopView);
            freeRetriggerPanel.AddComponent(SlotsClasses.GetDefault().GetRetriggerFreeSpin());
        }

        /// <summary>
        /// Returns true whenever the retrigger prefab loaded, whatever the result holds.
        /// </summary>
        public virtual bool IsShowRetriggerPanel(SpinResult result)
        {
            if (FreeSpinRetriggerPanel != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 显示选择免费次数的弹板
        /// 比较特殊，不是用Dialog。
        /// </summary>
        public virtual void ShowChooseFreePanel()
        {
            RefreshRetriggerTimes();
            choosePanel = Instantiate(ChooseFreeSpinPanel, TopView).gameObject;
            choosePanel.AddComponent(SlotsClasses.GetDefault().GetTriggerFreeSpin());
        }

        /// <summary>
        /// 获取免费次数后的结算。
        /// </summary>
        public virtual FreeSpinWinView SettlementFreeSpin()
        {
            // The window is initialised with the session's TotalWins, and the view is returned so
            // the caller can follow the settlement.
            freeWinPanel = Instantiate(this.FreeSpinWinView, TopView);
            FreeSpinWinView freeSpinWinView = freeWinPanel.AddComponent<FreeSpinWinView>();
            freeSpinWinView.InitFreeSpinWinView(ThemeSession.Instance.TotalWins);
            return freeSpinWinView;
        }

        /// <summary>
        /// 设置Game over文字。
        /// </summary>
        public virtual void SetGameOverText()
        {
            if (!ThemeSession.Instance.IsFreeSpin() && !ThemeSession.Instance.IsInRespin())
            {
                SetBottomText("Game over  -  -  Play Now");
            }
        }

        /// <summary>
        /// 进入免费游戏
        /// </summary>
        public virtual void EnterFreeGame()
        {
            SetBottomText("Free Games");
        }

        /// <summary>
        /// 进入普通游戏
        /// </summary>
        public virtual void EnterNormalGame()
        {
            RefreshBetMultiplierText();
        }

        public void MoveTextsToLastSibling()
        {

        }

        /// <summary>
        /// Only toggles visibility; the grid views keep their children until
        /// SwitchToClassicRotation clears them.
        /// </summary>
        public virtual void SwitchToGridRotation(SpinResult result)
        {
            view_1.gameObject.SetActive(false);
            view_2.gameObject.SetActive(false);

            view_3.gameObject.SetActive(true);
            view_4.gameObject.SetActive(true);
        }

        public virtual void SwitchToClassicRotation(SpinResult result)
        {
            int childCount = view_3.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Always destroys child 0 because DestroyImmediate removes it at once and shifts
                // the next child into index 0. The count is captured first, since childCount
                // shrinks on each pass.
                DestroyImmediate(view_3.GetChild(0).gameObject);
            }

            childCount = view_4.childCount;
            for (int i = 0; i < childCount; i++)
            {
                DestroyImmediate(view_4.GetChild(0).gameObject);
            }

            view_1.gameObject.SetActive(true);
            view_2.gameObject.SetActive(true);

            view_3.gameObject.SetActive(false);
            view_4.gameObject.SetActive(false);
        }

        /// <summary>
        /// The grid controller is expected on view_3 and the classic controller on view_1.
        /// </summary>
        public GridRotationController GetGridRotationController()
        {
            return view_3.GetComponent<GridRotationController>();
        }

        public ClassicRotationController GetClassicRotationController()
        {
            return view_1.GetComponent<ClassicRotationController>();
        }

        public void ResetLabelsParent(Transform parent)
        {
        }

        public void HideView()
        {
            // Fades six elements; AllLineCountText and AllLineImage are not included.
            Painter.FadeOut(basePanel, 0f, true);
            Painter.FadeOut(RetriggerText.transform, 0f, true);
            Painter.FadeOut(topText.transform, 0f, true);
            Painter.FadeOut(LineText.transform, 0f, true);
            Painter.FadeOut(bottomText.transform, 0f, true);
            Painter.FadeOut(AllLineWinsText.transform, 0f, true);
        }

        public void ShowView()
        {
            Painter.FadeIn(basePanel, 1f, 0f, true);
            Painter.FadeIn(RetriggerText.transform, 1f, 0f, true);
            Painter.FadeIn(topText.transform, 1f, 0f, true);
            Painter.FadeIn(LineText.transform, 1f, 0f, true);
            Painter.FadeIn(bottomText.transform, 1f, 0f, true);
            Painter.FadeIn(AllLineWinsText.transform, 1f, 0f, true);
        }

        protected virtual void RefreshFreeTimeText()
        {
            SetBottomText(GetFreeSpinDesc());
        }

        /// <summary>
        /// 免费次数描述文字。
        /// </summary>
        protected virtual string GetFreeSpinDesc()
        {
            // For example, with 10 free spins and 10 left this shows "Free game 1 of 10", and with
            // 3 left it shows "Free game 8 of 10". With 1 left the text is replaced by "Final Free
            // Game".
            var text = String.Format("Free game {0} of {1}", ThemeSession.Instance.FreeSpinCount() - ThemeSession.Instance.FreeSpinLeft() + 1, ThemeSession.Instance.FreeSpinCount());
            if (ThemeSession.Instance.FreeSpinLeft() == 1)
            {
                text = "Final Free Game";
            }
            return text;
        }
    }
}
