/*
 * Snaps a horizontal ScrollRect to evenly spaced pages. InitScrollRect builds a table of
 * normalized page positions from the content's child count and lets Update run. Update then eases
 * horizontalNormalizedPosition toward m_targetPos and, when rolling is on, advances one page every
 * three seconds. Dragging pauses both, and OnEndDrag picks the page nearest the release point. The
 * optional buttons move the same currentIndex and target through MovePage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EvleRio
{
    public class ScrollRectController : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Bias added to the release position in the drag direction, so a short drag still tips the
        /// choice toward the neighbouring page.
        /// </summary>
        private const float SENSITIVITY = 0.15f;
        /// <summary>
        /// Multiplied by Time.deltaTime to form the Lerp factor, so at 100 fps each frame covers
        /// about a tenth of the remaining distance (0.01 * 10 = 0.1).
        /// </summary>
        private const float SMOOTING = 10f;

        /// <summary>
        /// Seconds between automatic page advances; the countdown restarts whenever a drag ends.
        /// </summary>
        private const float TIMEINTERVAL = 3f;

        private int currentIndex;
        private int pageCount = 1;

        private ScrollRect sRect;

        private float pageIndex;

        private bool needRoll;

        /// <summary>
        /// Starts true so Update does nothing until InitScrollRect has fetched the ScrollRect and
        /// cleared this flag.
        /// </summary>
        private bool isDrag = true;

        private float m_targetPos;
        private float beginDragPos;
        private float endDragPos;
        /// <summary>
        /// Normalized position of each page. The first entry is always 0, so index 0 is valid even
        /// when there is no content.
        /// </summary>
        private List<float> listPageValue = new List<float> { 0 };

        private float timer;

        private Transform content; //UI页面内容

        private Button nextPage;
        private Button prePage;

        public void InitScrollRect(Transform content, bool needRoll)
        {
            this.needRoll = needRoll;

            this.content = content;

            sRect = GetComponent<ScrollRect>();

            ListPageValueInit();

            isDrag = false;
        }

        /// <summary>
        /// Buttons are wired only in this overload, after the page table exists, so a click never
        /// reads an unbuilt table.
        /// </summary>
        public void InitScrollRect(Transform content, bool needRoll, Button nextPage, Button prePage)
        {
            InitScrollRect(content, needRoll);

            this.nextPage = nextPage;
            this.prePage = prePage;

            ButtonInit();
        }

        //根据需要初始化每页平均显示比例
        private void ListPageValueInit()
        {
            // With no content or no children the table stays at the single 0 entry and pageIndex
            // stays 0.
            if (content != null && content.childCount != 0)
            {
                // Last page index, kept as float for the divisions below. With pageCount 1 and
                // four children it is 3, giving positions 0, 1/3, 2/3 and 1.
                pageIndex = content.childCount / pageCount - 1;

                for (float i = 1; i <= pageIndex; i++)
                {
                    listPageValue.Add(i / pageIndex);
                }
            }
        }

        private void ButtonInit()
        {
            nextPage.onClick.AddListener(BtnRightGo);
            prePage.onClick.AddListener(BtnLeftGo);
        }

        private void Update()
        {
            if (!isDrag)
            {
                sRect.horizontalNormalizedPosition = Mathf.Lerp(sRect.horizontalNormalizedPosition, m_targetPos, Time.deltaTime * SMOOTING);

                if (needRoll)
                {
                    timer += Time.deltaTime;

                    if (timer > TIMEINTERVAL)
                    {
                        // Wraps from the last page back to the first, so rolling cycles without
                        // end.
                        if (currentIndex == (int)pageIndex)
                        {
                            currentIndex = 0;
                        }
                        else
                        {
                            currentIndex++;
                        }

                        MovePage();

                        timer = 0;
                    }
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            isDrag = true;

            beginDragPos = sRect.horizontalNormalizedPosition;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isDrag = false;

            /**
             * 记录鼠标拖动结尾坐标和拖拽开始坐标进行对比
             * pos == 0说明已经滑动到最左边
             * pos == 1说明已经滑动到最右边
             * 这里定义了一个灵敏度系数
             */
            endDragPos = sRect.horizontalNormalizedPosition;
            // With pages 0, 0.5 and 1, dragging from 0 to 0.2 gives 0.35, which lands nearer 0.5
            // than 0, so the view moves forward a page.
            endDragPos = endDragPos > beginDragPos ? endDragPos + SENSITIVITY : endDragPos - SENSITIVITY;

            //自动滚动计算
            int index = 0;
            float offset = Mathf.Abs(listPageValue[index] - endDragPos);

            // Linear search for the entry nearest the biased position. The strict comparison keeps
            // the lower index on ties.
            for (int i = 1; i < listPageValue.Count; i++)
            {
                float temp = Mathf.Abs(endDragPos - listPageValue[i]);

                if (temp < offset)
                {
                    index = i;
                    offset = temp;
                }
            }
            m_targetPos = listPageValue[index];
            currentIndex = index;

            // Restarts the roll countdown so an automatic advance does not follow right after a
            // release.
            timer = 0;
        }

        private void BtnLeftGo()
        {
            // Buttons clamp rather than wrap, so pressing at either end leaves the page unchanged.
            currentIndex = (int)Mathf.Clamp(currentIndex - 1, 0, pageIndex);
            MovePage();
        }

        private void BtnRightGo()
        {
            currentIndex = (int)Mathf.Clamp(currentIndex + 1, 0, pageIndex);
            MovePage();
        }

        private void MovePage()
        {
            m_targetPos = listPageValue[System.Convert.ToInt32(currentIndex)];
        }
    }
}
