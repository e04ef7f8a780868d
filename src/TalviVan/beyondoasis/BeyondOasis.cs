/*
 * Runs this theme's lightning-link bonus visuals from one scene component. It tracks respins left
 * and shows them on a counter built in Start. It draws looping lightning frames behind every bonus
 * symbol (ids 2 and 14) on two views, and builds the jackpot images and bet labels placed on
 * symbols. Awake must run before other classes read the static instance, and Start must run before
 * anything writes remaining_text. Frames made by FixedElectrc are kept in elects, and
 * DrawAllFixedElectrc clears them before redrawing so frames drawn through it do not stack.
 */
using EvleRio;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace TalviVan.beyondoasis
{
    public class BeyondOasis : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the controller, free UI logic and animation code
        /// read it without a null check, so this component must exist while the theme plays.
        /// </summary>
        public static BeyondOasis instance;
        public GameObject ReMaining;
        public Text remaining_text;

        protected Transform View;
        public Transform View2;
        protected Transform View4;

        public string path;

        /// <summary>
        /// Bonus symbol count from the previous result; ResetRespinCount compares it with the new
        /// count to detect a newly landed bonus.
        /// </summary>
        public int pre_BonusCount = 0;

        /// <summary>
        /// Respin rounds left; ResetRespinCount sets it back to 3, and the free UI logic controller
        /// lowers it by one at each respin rotation start.
        /// </summary>
        public int _ReSpinLeft = 3;

        public const int BONUS_ID = 2;
        public const int BONUS_ID_2 = 14;

        public GameObject game_frame;

        /// <summary>
        /// Every lightning frame made by FixedElectrc, two per bonus symbol; ClearElects destroys
        /// and empties it.
        /// </summary>
        public List<GameObject> elects = new List<GameObject>();

        protected virtual void Awake()
        {
            instance = this;
            // Lower-cased theme resource name, used as the prefix of the prefab paths loaded here
            // and by the free UI controller.
            path = ThemeManager.GetInstance().GetThemeResourcesName().ToLower();
            Transform itemLine = TranformHelper.FindTransformWithName(transform, "Item_Line");
            // First sibling renders behind the other children of this object.
            itemLine.SetAsFirstSibling();
            PlayingScene.Instance.ReSetPos(itemLine.gameObject, new Vector2(0.5f, 0f));
            // View and View_2 are found by name anywhere in the scene, while View_4 is searched
            // only under this object; View2 and View4 are the two parents that receive lightning
            // frames.
            View = GameObject.Find("View").transform;
            View2 = GameObject.Find("View_2").transform;
            View4 = TranformHelper.FindTransformWithName(transform, "View_4");
        }

        protected virtual void Start()
        {
            // The counter is parented to the play bar's top view, placed 244 units above its
            // anchor scaled by the adaptation factor, then hidden.
            ReMaining = Instantiate(SlotsResourcesLoader.GetGameObject(path + "/prefabs/respin_remaining"), PlayBarUIController.Instance.TopView.transform);
            ReMaining.name = "ReMaining";
            ReMaining.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 244) * DynamicAdaptation.GetPositionPercentage(ReMaining.transform);
            ReMaining.gameObject.SetActive(false);
            remaining_text = TranformHelper.FindTransformWithName(ReMaining.transform, "remaining_text").GetComponent<Text>();
        }

        /// <summary>
        /// Called after each result animation in free play. A newly triggered respin records the
        /// bonus count and restarts at 3 rounds. While respins remain, a higher bonus count than
        /// last time restarts at 3, refreshes the label and plays the reset lightning. Example: 2
        /// rounds left, previous count 5, new count 6, so _ReSpinLeft returns to 3; with the count
        /// still 5 it stays at 2. If neither case holds, nothing changes, pre_BonusCount included.
        /// </summary>
        public void ResetRespinCount(BeyondOasisSpinResult result)
        {
            if (ThemeSession.Instance.IsHitRespin())
            {
                pre_BonusCount = result.Bonus_Count;
                _ReSpinLeft = 3;
            }
            else if (ThemeSession.Instance.HasReSpinLeft())
            {
                //单次触发3次respin，没用上最大次数，中间又中bonus
                if (pre_BonusCount < result.Bonus_Count)
                {
                    _ReSpinLeft = 3;
                    remaining_text.text = _ReSpinLeft.ToString();
                    //锁定的bonus有新的bonus造成的respin次数重置动画
                    StartCoroutine(LightningLinkThemeUtility.PlayLightLink(new LightningAnimationResetReSpinCountData()
                    {
                        AfterPlayEvent = (obj) =>
                        {
                            // The sound plays from the after-play callback, so it follows the
                            // reset effect instead of starting with it.
                            SlotsSoundPlayer.Instance.Play("respin_reset");
                        },
                        PlayPos = remaining_text.transform.position
                    }));
                }
                // Stored whether or not the count grew, so the next comparison is against this
                // result.
                pre_BonusCount = result.Bonus_Count;
            }
        }

        /// <summary>
        /// Instantiates the shared image prefab under tf at the given local position, sets the
        /// sprite through overrideSprite and resizes to the sprite's native pixel size.
        /// </summary>
        public static Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            Debug.Log("spritePath:" + spritePath);
            Image image = Instantiate(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();
            return image;
        }

        /// <summary>
        /// Shows or hides the recorded frames without destroying them; entries that are null or
        /// already destroyed are skipped.
        /// </summary>
        public void SetFixedActive(bool isActive)
        {
            foreach (GameObject elect in elects)
            {
                if (elect != null)
                {
                    elect.SetActive(isActive);
                }
            }
        }

        /// <summary>
        /// Reads a scaled label such as "1.5K" and returns 1500, or 2.5M returning 2500000. Only
        /// the suffix checks run in the order K, M, B, and text with no suffix is read as a whole
        /// number, returning 0 if it is not one.
        /// float.Parse uses the current culture and throws on text that is not a number.
        /// </summary>
        public static long AddBonusCoins(Transform bonus_tf)
        {
            Text otherText = bonus_tf.GetComponentInChildren<Text>();
            string otherText_str = otherText.text;
            long coins = 0;
            if (otherText_str.Contains("K"))
            {
                coins = (long)(float.Parse(otherText_str.Remove(otherText_str.LastIndexOf('K'), 1)) * 1000);
            }
            else if (otherText_str.Contains("M"))
            {
                coins = (long)(float.Parse(otherText_str.Remove(otherText_str.LastIndexOf('M'), 1)) * 1000000);
            }
            else if (otherText_str.Contains("B"))
            {
                coins = (long)(float.Parse(otherText_str.Remove(otherText_str.LastIndexOf('B'), 1)) * 1000000000);
            }
            else
            {
                long.TryParse(otherText_str, out coins);
            }
            return coins;
        }

        /// <summary>
        /// Item images for id 2 come first; the list from the first lookup is extended in place and
        /// returned.
        /// </summary>
        public static List<ItemImage> GetFixedList()
        {
            //Bonus图标：箭头指向的2、14
            List<ItemImage> items = RotationController.Instance.FindItemImageList(BONUS_ID);
            items.AddRange(RotationController.Instance.FindItemImageList(BONUS_ID_2));
            return items;
        }

        /// <summary>
        /// 创建奖池、BonusCoins图片
        /// </summary>
        /// <param name="featureType">类型</param>
        /// <param name="featureStr">文本</param>
        /// <param name="ImageTf">本身</param>
        /// <param name="current_column">当前的列，是否第二列</param>
        public static void CreateBuonusCoinsAndJackpot(string featureType, string featureStr, Transform ImageTf, int current_column)
        {
            string pre_path;
            float baseY = 0.0f, baseX = 0.0f;

            // In free spins, column 1 uses the big symbol sprites and shifts the bet label 20
            // units left, scaled by screen adaptation; elsewhere the plain prefix is used and the
            // label sits at the origin. The offset applies only to the TOTAL_BET label; the
            // jackpot image always sits 5 units up, with featureStr lower-cased and appended to
            // the prefix.
            if (ThemeSession.Instance.IsFreeSpin() && current_column == 1)
            {
                pre_path = ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() + "_big_";
                baseY = 0;
                baseX = -20 * DynamicAdaptation.GetPositionPercentage(ImageTf);

            }
            else
            {
                pre_path = ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" + ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() + "_";

            }

            if (featureType == "JACKPOT")
            {
                CreateImage("bonus_JACKPOT_" + featureStr, ImageTf, new Vector3(0, 5f, 0), pre_path + featureStr.ToLower());
            }
            else if (featureType == "TOTAL_BET")
            {
                // featureStr must be a whole number here, because GetBet reads it with long.Parse,
                // which throws on anything else.
                CreateText("bonus_TOTALBET_" + featureStr, "font/beyondoasis_red", ImageTf, new Vector3(baseX, baseY, 0), featureStr, current_column);
            }
            else
            {
                Debug.LogError("featureType Not Define");

            }

        }

        /// <summary>
        /// Builds a bet label from the shared label prefab in the theme font, overflowing on both
        /// axes so long values are not clipped, at scale 0.46; in free spins any column other than
        /// 0 and 2 is drawn at 1.6 instead.
        /// </summary>
        private static Text CreateText(string name, string fontPath, Transform tf, Vector3 pos, string featureStr, int current_column)
        {
            Debug.Log("featureStr:" + featureStr);

            Text text = Instantiate(SlotsPrefabs.label, tf);
            text.name = name;
            text.transform.localPosition = pos;
            text.text = GetBet(featureStr);
            text.resizeTextForBestFit = false;
            Font font = GetFontbyPath(fontPath);
            text.font = font;
            text.horizontalOverflow = HorizontalWrapMode.Overflow;
            text.verticalOverflow = VerticalWrapMode.Overflow;

            text.color = Color.white;

            text.transform.localScale = new Vector3(0.46f, 0.46f, 1);

            if (ThemeSession.Instance.IsFreeSpin() && current_column != 0 && current_column != 2)
            {
                text.transform.localScale = new Vector3(1.6f, 1.6f, 1);

            }
            return text;
        }

        /// <summary>
        /// Tries Resources first, then the slots resource loader; an empty path returns null
        /// without logging, and a path neither finds logs an error and returns null.
        /// </summary>
        private static Font GetFontbyPath(string fontPath)
        {
            Font font = null;
            if (!string.IsNullOrEmpty(fontPath))
            {
                font = Resources.Load<Font>(fontPath);
                if (font == null)
                {
                    font = SlotsResourcesLoader.Find<Font>(fontPath);
                }
                if (font == null)
                {
                    Debug.LogError("没有找到字体，请检查 fontPath = " + fontPath);
                }
            }
            return font;
        }

        /// <summary>
        /// Shortens by digit count: 10 or more digits become B, 7 to 9 become M, 4 to 6 become K,
        /// with at most two decimals and trailing zeros dropped by the # pattern. Example: 1500 has
        /// 4 digits, 1500 / 1000 = 1.5, giving 1.5K; 2000000 gives 2M; 700 stays 700.
        /// </summary>
        private static string GetBet(string featureStr)
        {
            //显示以前的总数 700B
            long originalBet = long.Parse(featureStr);
            string _totalBet;

            if (originalBet.ToString().Length >= 10)
            {
                _totalBet = string.Format("{0:#.##}", originalBet / 1000000000.0) + "B";
            }
            else if (originalBet.ToString().Length >= 7)
            {
                _totalBet = string.Format("{0:#.##}M", originalBet / 1000000.0f);
            }
            else if (originalBet.ToString().Length >= 4)
            {
                _totalBet = string.Format("{0:#.##}K", originalBet / 1000.0f);
            }
            else
            {
                _totalBet = string.Format("{0}", originalBet);
            }

            return _totalBet;
        }

        /// <summary>
        /// Clears the old frames, then gathers bonus item images by the same two ids as
        /// GetFixedList and draws a frame pair on each.
        /// </summary>
        public void DrawAllFixedElectrc()
        {
            ClearElects();
            //Bonus图标：箭头指向的2、14
            List<ItemImage> itemImages = new List<ItemImage>();
            itemImages.AddRange(RotationController.Instance.FindItemImageList(BONUS_ID));
            itemImages.AddRange(RotationController.Instance.FindItemImageList(BONUS_ID_2));

            Debug.Log("画所有的bonus上的闪电：" + itemImages.Count);
            FixedElectrc(itemImages);
        }

        /// <summary>
        /// Ratio of the first lightning frame sprite to the 400 by 400 reference size; -1 means not
        /// yet computed.
        /// </summary>
        float _rateWidth = -1f;
        float _rateHeight = -1f;

        public const float LIGHTNING_IMAGE_DEFULUT_WIDTH = 400f;
        public const float LIGHTNING_IMAGE_DEFULUT_HEIGHT = 400f;

        /// <summary>
        /// Each frame's size starts from the bonus sprite's rect and grows by the theme utility's
        /// width and height rates when a lightning-link scene and utility exist; for example, a
        /// 200-wide sprite with this theme's width rate of 0.1 gives 220. One frame goes under
        /// View2 and one under View4, each moved to the symbol's world position and recorded in
        /// elects; a missing frame logs an error and the loop goes on.
        /// </summary>
        public void FixedElectrc(List<ItemImage> itemImages)
        {
            Debug.Log("当前unit固定item：" + itemImages.Count);
            if (itemImages == null || itemImages.Count == 0)
            {
                return;
            }
            foreach (ItemImage itemImage in itemImages)
            {
                if (itemImage != null)
                {
                    ThemeConfig config = ThemeConfigPool.GetCurrentConfig();
                    float width = itemImage.Image.sprite.rect.width;
                    if (LightningLinkPlayingScene.Instance != null
                        && LightningLinkPlayingScene.Instance.CurThemeUtility != null)
                    {
                        width += itemImage.Image.sprite.rect.width * LightningLinkPlayingScene.Instance.CurThemeUtility.BonusFrameWidthScaleRate;
                    }
                    float height = itemImage.Image.sprite.rect.height;
                    if (LightningLinkPlayingScene.Instance != null
                        && LightningLinkPlayingScene.Instance.CurThemeUtility != null)
                    {
                        height += itemImage.Image.sprite.rect.height * LightningLinkPlayingScene.Instance.CurThemeUtility.BonusFrameHeightScaleRate;
                    }
                    GameObject go_View2 = GetLightningAnimationObj(width, height, View2);
                    if (go_View2 != null)
                    {
                        go_View2.transform.position = itemImage.Image.transform.position;
                        elects.Add(go_View2);
                    }
                    else
                    {
                        Debug.LogError("Lightning link 线框未找到，请检查");
                    }
                    GameObject go_View4 = GetLightningAnimationObj(width, height, View4);
                    if (go_View4 != null)
                    {
                        go_View4.transform.position = itemImage.Image.transform.position;
                        elects.Add(go_View4);
                    }
                    else
                    {
                        Debug.LogError("Lightning link 线框未找到，请检查");
                    }
                }
            }
        }

        /// <summary>
        /// Sizes a new image to width and height times the cached ratios, which come from the
        /// utility's first frame sprite once it is found; until then each call tries again.
        /// Example: a 440-wide first sprite gives a ratio of 1.1, so a 220 frame becomes 242 wide.
        /// Needs LightningLinkPlayingScene.Instance and its utility set. The frame animation is
        /// started only when active and enabled; null is returned when no animation is built.
        /// </summary>
        private GameObject GetLightningAnimationObj(float width, float height, Transform parent)
        {
            Image disableImage = Instantiate(SlotsPrefabs.image, parent);
            if (_rateHeight == -1f
                || _rateWidth == -1f)
            {
                Sprite firstSpirte = SlotsResourcesLoader.Find<Sprite>(LightningLinkPlayingScene.Instance.CurThemeUtility.LightningBonusFrameFirstImagePath);
                if (firstSpirte != null)
                {
                    float firstWidth = firstSpirte.rect.width;
                    float firstHeight = firstSpirte.rect.height;
                    _rateWidth = firstWidth / LIGHTNING_IMAGE_DEFULUT_WIDTH;
                    _rateHeight = firstHeight / LIGHTNING_IMAGE_DEFULUT_HEIGHT;
                }
            }
            float tmp_width = width * _rateWidth;
            float tmp_height = height * _rateHeight;
            disableImage.GetComponent<RectTransform>().sizeDelta = new Vector2(tmp_width, tmp_height);

            disableImage.transform.SetAsFirstSibling();

            FrameAnimation frameAnimationObj = SymbolAnimationBuilder.BuildFrameAnimation(disableImage, LightningLinkPlayingScene.Instance.CurThemeUtility.LightningBonusFrameAnimationName);
            if (frameAnimationObj != null)
            {
                frameAnimationObj.SetRecover(false);
                frameAnimationObj.isNativeSize = false;
                if (frameAnimationObj.isActiveAndEnabled)
                {
                    frameAnimationObj.Play(1, 0, int.MaxValue);
                }
                return frameAnimationObj.gameObject;
            }
            return null;
        }

        private GameObject GetElectGameObject(int id, Transform parent)
        {
            if (id == BONUS_ID)
            {
                return Instantiate(SlotsResourcesLoader.GetGameObject(path + "__prefabs__electro_small"), parent);
            }
            else if (id == BONUS_ID_2)
            {
                return Instantiate(SlotsResourcesLoader.GetGameObject(path + "__prefabs__electro_big"), parent);
            }
            return null;
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame, so the frames stay visible until then even
        /// though the list is emptied at once.
        /// </summary>
        public void ClearElects()
        {
            Debug.Log("清除所有闪电框");
            for (int i = 0; i < elects.Count; i++)
            {
                Destroy(elects[i]);
            }
            elects.Clear();
        }

        /// <summary>
        /// Clears the static reference when this component is destroyed.
        /// </summary>
        void OnDestroy()
        {
            instance = null;
        }
    }
}
