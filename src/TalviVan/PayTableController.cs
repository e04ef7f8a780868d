/*
 * Runs the paytable overlay. On Start it restyles its close, previous and next buttons from the
 * theme's PayTables JSON, creates one Image per sprite of the "paytable" animation under
 * PaytableParent, and hides itself. Pages are numbered from 1, and BindPage shows only the image
 * for the current page. Next and Previous move the page, clamp at the ends and switch the button
 * states. Opening hides the play bar through PlayBarUIController, and Close shows it again.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EvleRio;
using System;

namespace TalviVan
{
    public class PayTableController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; BottomBarUIController opens the table through it.
        /// </summary>
        public static PayTableController instance { get; private set; }

        /// <summary>
        /// Page numbers start at 1, and page n shows item n-1.
        /// </summary>
        private int m_PageIndex = 1;
        /// <summary>
        /// Equals the number of images created, or 0 if the sprites failed to load.
        /// </summary>
        private int m_PageCount;
        private List<Image> m_ItemsList = new List<Image>();

        private Button m_BtnPrevious;
        private Button m_BtnNext;
        private Button m_BtnClose;
        private GameObject panelParent;
        private GameObject frameObj;
        private GameObject buttonsPos;
        private Image frameImage;
        private Image view;
        private Image view2;
        private Image playPlane;
        private Transform playPlaneObject;

        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            // InitGUI must come before InitItems, because building the images uses frameObj,
            // buttonsPos and playPlaneObject, which InitGUI finds. The object then stays hidden
            // until IsShow(true).
            InitGUI();
            InitItems();
            IsShow(false);
        }

        void OnDestroy()
        {
            instance = null;
        }
        private void InitGUI()
        {
            panelParent = transform.Find("PaytableParent").gameObject;
            frameObj = transform.Find("FrameImage").gameObject;
            buttonsPos = transform.Find("ButtonsPos").gameObject;
            m_BtnNext = transform.Find("ButtonsPos/Button_Next").GetComponent<Button>();
            m_BtnPrevious = transform.Find("ButtonsPos/Button_Back").GetComponent<Button>();
            m_BtnClose = transform.Find("ButtonsPos/Button_Close").GetComponent<Button>();

            ResetUI();

            m_BtnNext.onClick.AddListener(() => { Next(); });
            m_BtnPrevious.onClick.AddListener(() => { Previous(); });
            m_BtnClose.onClick.AddListener(() => { Close(); });

            // The play plane is searched under the play bar's base panel, so
            // PlayBarUIController.Instance must already exist when Start runs.
            playPlaneObject = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "playPlane");
        }
        // 初始化UI
        private void ResetUI()
        {
            // Each of the three button entries is optional; a missing one leaves that button as it
            // is in the scene.
            JsonData payTables = ThemeConfigPool.GetCurrentConfig().PayTables;
            if (payTables != null)
            {
                // 关闭
                JsonData close = JsonUtil.GetJsonData(payTables, "Close");
                if (close != null)
                {
                    PayTableConfig config = new PayTableConfig(close);
                    config.ResetButton(m_BtnClose);
                }

                // 前一页
                JsonData previous = JsonUtil.GetJsonData(payTables, "Previous");
                if (previous != null)
                {
                    PayTableConfig config = new PayTableConfig(previous);
                    config.ResetButton(m_BtnPrevious);
                }

                // 后一页
                JsonData next = JsonUtil.GetJsonData(payTables, "Next");
                if (next != null)
                {
                    PayTableConfig config = new PayTableConfig(next);
                    config.ResetButton(m_BtnNext);
                }
            }
        }

        private void InitItems()
        {
            CreatePaytableImage(panelParent);
            // The count is taken after the images are built, so it matches m_ItemsList.
            m_PageCount = m_ItemsList.Count;

            BindPage(m_PageIndex);

            // The controller starts on page 1 here, so Previous starts disabled.
            if (m_PageIndex == 1)
            {
                m_BtnPrevious.interactable = false;
            }
        }

        public void IsShow(bool isShow)
        {
            // Showing hides the play bar first. Hiding alone does not restore it; Close calls
            // ShowView before IsShow(false).
            if (isShow)
            {
                PlayBarUIController.Instance.HideView();
                BaseSoundPlayer.Instance.PlayPayTableOpen();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        private void CreatePaytableImage(GameObject panel)
        {
            List<Sprite> payTableSprites = SlotsResourcesLoader.GetAnimation("paytable");
            // If the sprites are missing, nothing is built: the page count stays 0, and Next and
            // Previous return at once.
            if (payTableSprites == null)
            {
                Debug.LogError("PayTable资源加载错误...");
                return;
            }

            if (frameObj != null)
            {

                string themeName = ThemeManager.GetInstance().GetThemeNameNotVIP();
                frameImage = frameObj.GetComponent<Image>();

                Sprite sprite = SlotsResourcesLoader.ThemeResourcesLoader.GetSprite("slots/" + themeName.ToLower() + "/base/item_frame");
                // If the theme has no frame sprite, the frame is made fully transparent instead of
                // being deactivated.
                if (sprite != null)
                {
                    frameImage.overrideSprite = sprite;
                    frameImage.SetNativeSize();
                    frameImage.color = new Color(frameImage.color.r, frameImage.color.g, frameImage.color.b, 1);
                }
                else
                {
                    frameImage.color = new Color(frameImage.color.r, frameImage.color.g, frameImage.color.b, 0);
                }
                // The frame sits at the play plane's local x and y, with z forced to 0.
                frameObj.transform.localPosition = new Vector3(playPlaneObject.localPosition.x, playPlaneObject.localPosition.y, 0);
            }


            for (int i = 0; i < payTableSprites.Count; i++)
            {
                // Each image is cloned from the shared SlotsPrefabs.image under the panel and
                // given its native size. SetAsLastSibling moves this controller's own object, not
                // the image, to the end of its parent's children, which in uGUI draws it above its
                // siblings.
                Image img = Instantiate(SlotsPrefabs.image, panel.transform);
                img.sprite = payTableSprites[i];
                img.SetNativeSize();
                transform.SetAsLastSibling();
                img.transform.localScale = new Vector3(1, 1, 1);
                img.name = panel.name + "_paytable_" + i;
                //设置按钮位置
                buttonsPos.transform.localPosition = new Vector3(0, -10, 0);

                m_ItemsList.Add(img);
            }
        }

        public void Next()
        {
            if (m_PageCount <= 0)
            {
                return;
            }

            m_PageIndex++;
            // Clamps at the last page. With 3 pages, Next from page 3 stays on 3, binds item 2
            // again and still plays the click sound.
            if (m_PageIndex >= m_PageCount)
            {
                m_PageIndex = m_PageCount;
            }

            BindPage(m_PageIndex);
            BaseSoundPlayer.Instance.PlayPageClick();
            m_BtnPrevious.interactable = true;

            // Next becomes unclickable on the last page, and every forward move re-enables
            // Previous.
            if (m_PageIndex >= m_PageCount)
            {
                m_BtnNext.interactable = false;
            }

        }

        public void Previous()
        {
            if (m_PageCount <= 0)
            {
                return;
            }

            m_PageIndex--;
            // Clamps at page 1, the mirror of Next; every backward move re-enables Next.
            if (m_PageIndex < 1)
            {
                m_PageIndex = 1;
            }

            BindPage(m_PageIndex);
            BaseSoundPlayer.Instance.PlayPageClick();
            m_BtnNext.interactable = true;

            if (m_PageIndex <= 1)
            {
                m_BtnPrevious.interactable = false;
            }
        }

        public void Close()
        {
            PlayBarUIController.Instance.ShowView();
            BaseSoundPlayer.Instance.PlayPayTableClose();
            IsShow(false);
        }

        private Sprite GetSprite(string name)
        {
            return SlotsResourcesLoader.BaseResourcesLoader.GetSprite("slots/basics/paytable/" + name);
        }

        /// <summary>
        /// Shows only the item at index-1 and hides all others. Index 0, or an index past the
        /// count, hides every item, while a negative index changes nothing.
        /// </summary>
        private void BindPage(int index)
        {
            if (m_ItemsList == null)
            {
                return;
            }

            if (index < 0)
            {
                return;
            }

            for (int i = 0; i < m_ItemsList.Count; i++)
            {
                if (i == index - 1)
                {
                    m_ItemsList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_ItemsList[i].gameObject.SetActive(false);
                }
            }
        }

    }


}
