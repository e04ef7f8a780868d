/*
 * Lion Dance's theme component, built on BeyondOasis. Awake records the static instance and
 * locates the line and view transforms, and Start creates a hidden respin counter.
 * ResetRespinCount sets the respin count back to 3 whenever the bonus count grows. The static
 * helpers add bonus overlays to a given transform: either a jackpot image, or a total bet label
 * whose number GetBet shortens to K, M or B form. Fields such as path, ReMaining, remaining_text,
 * pre_BonusCount and _ReSpinLeft come from the base type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalviVan.beyondoasis;

namespace TalviVan.liondance
{
    public class LionDance : BeyondOasis
    {
        /// <summary>
        /// Set in Awake; if more than one LionDance awakens, the last one wins.
        /// </summary>
        public static LionDance instance;
        public SpinResult result;

        private bool isShowTotalWin;

        protected override void Awake()
        {
            instance = this;

            Debug.Log("LionDance   Awake() 调用");

            Transform tf = TranformHelper.FindTransformWithName(transform, "Item_Line");
            // As the first sibling, Item_Line is drawn before its siblings, and so beneath them.
            tf.SetAsFirstSibling();

            PlayingScene.Instance.ReSetPos(tf.gameObject, new Vector2(0.5f, 0.5f));
            View = GameObject.Find("View").transform;
            View2 = GameObject.Find("View_2").transform;
            View4 = TranformHelper.FindTransformWithName(transform, "View_4");

            // Start uses this lowercased theme resources name as the prefix for loading
            // prefabs/respin_remaining.
            path = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName().ToLower();
        }

        protected override void Start()
        {
            ReMaining = Instantiate(SlotsResourcesLoader.GetGameObject(path + "/prefabs/respin_remaining"), PlayBarUIController.Instance.TopView.transform);
            ReMaining.name = "ReMaining";
            // The 181 offset is scaled by DynamicAdaptation's percentage for this transform. The
            // counter stays hidden until respin code shows it.
            ReMaining.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 181f) * DynamicAdaptation.GetPositionPercentage(ReMaining.transform);
            ReMaining.gameObject.SetActive(false);
            remaining_text = TranformHelper.FindTransformWithName(ReMaining.transform, "remaining_text").GetComponent<Text>();
        }

        public void ResetRespinCount(LionDanceSpinResult spinResult)
        {
            // When respins are triggered, the bonus count is recorded and the counter starts at 3.
            // On later respins, a bonus count higher than last time resets the counter to 3, plays
            // respin_reset and updates the label. For example, going from 5 to 6 resets it, while
            // 6 then 6 does not.
            if (ThemeSession.Instance.IsHitRespin())
            {
                pre_BonusCount = spinResult.Bonus_Count;
                _ReSpinLeft = 3;
            }
            else if (ThemeSession.Instance.HasReSpinLeft())
            {
                if (pre_BonusCount < spinResult.Bonus_Count)
                {
                    _ReSpinLeft = 3;
                    SlotsSoundPlayer.Instance.Play("respin_reset");
                    remaining_text.text = _ReSpinLeft.ToString();
                }

                // Stored on every respin, so the next call compares against this spin's count.
                pre_BonusCount = spinResult.Bonus_Count;
            }
        }

        #region ReMake

        public static List<ItemImage> GetFixedList()
        {
            List<ItemImage> tempList = RotationController.Instance.FindItemImageList(BONUS_ID);
            return tempList;
        }

        /// <summary>
        /// Creates the image.
        /// </summary>
        /// <returns>The image.</returns>
        /// <param name="name">Name.</param>
        /// <param name="tf">Tf.</param>
        /// <param name="pos">Position.</param>
        /// <param name="spritePath">Sprite path.</param>
        public static Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            var image = GameObject.Instantiate(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().anchoredPosition3D = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            // After overrideSprite is set, SetNativeSize sizes the rect to the sprite's pixel
            // dimensions.
            image.SetNativeSize();

            return image;
        }

        /// <summary>
        /// Creates the buonus up.
        /// </summary>
        /// <param name="featureType">JACKPOT||TOTAL_BET.</param>
        /// <param name="featureStr">Feature string.</param>
        /// <param name="ImageTf">Image tf.</param>
        public static void CreateBuonus_Up(string featureType, string featureStr, Transform ImageTf)
        {
            //bonus type NORMAL, JACKPOT, TOTAL_BET
            string path = EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/symbol/" +
                          EvleRio.ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower() +
                          "_";

            // For JACKPOT, the sprite path is the prefix plus featureStr in lowercase. Any type
            // other than JACKPOT or TOTAL_BET only logs an error and creates nothing.
            if (featureType == "JACKPOT")
            {
                CreateImage("bonus_JACKPOT_" + featureStr, ImageTf, new Vector3(0f, 5f, 0), path + featureStr.ToLower());
            }
            else if (featureType == "TOTAL_BET")
            {
                CreateText("bonus_TOTALBET_" + featureStr, ImageTf, new Vector3(0, 0, 0), featureStr);
            }
            else
            {
                Debug.LogError("featureType Not Define");
            }

        }

        /// <summary>
        /// Creates the text.
        /// </summary>
        /// <returns>The text.</returns>
        /// <param name="name">Name.</param>
        /// <param name="tf">Tf.</param>
        /// <param name="pos">Position.</param>
        /// <param name="featureStr">Feature string.</param>
        public static Text CreateText(string name, Transform tf, Vector3 pos, string featureStr)
        {
            Text text = GameObject.Instantiate(SlotsPrefabs.label, tf);
            text.name = name;
            text.transform.localPosition = pos;
            // GetBet parses featureStr as a long, so a non-numeric string throws here.
            text.text = GetBet(featureStr);
            text.resizeTextForBestFit = false;
            text.font = Resources.Load<Font>("font/beyondoasis_red");
            // Overflow on both axes lets the number extend past the label's rect instead of
            // wrapping or being cut.
            text.horizontalOverflow = HorizontalWrapMode.Overflow;
            text.verticalOverflow = VerticalWrapMode.Overflow;
            text.color = Color.white;
            text.transform.localScale = new Vector3(0.46f, 0.46f, 1f);
            return text;
        }

        /// <summary>
        /// 设置？B和？M
        /// </summary>
        public static string GetBet(string featureStr)
        {
            var num = long.Parse(featureStr);
            string Bet;
            // The digit count picks the unit: 10 or more digits use B, 7 to 9 use M, and 4 to 6
            // use K. Exact multiples print as whole numbers, so 2000000 gives 2M. 1500000000 takes
            // the one-decimal branch and gives 1.5B, and 1250000 gives 1.25M.
            if (num.ToString().Length >= 10)
            {
                if (num % 1000000000 == 0)
                {
                    Bet = (num / 1000000000) + "B";
                }
                else if (num % 100000000 == 0)
                {
                    Bet = string.Format("{0:N1}", (double)num / 1000000000) + "B";
                }
                else
                {
                    Bet = string.Format("{0:N2}", (double)num / 1000000000) + "B";
                }
            }
            else if (num.ToString().Length >= 7)
            {
                if (num % 1000000 == 0)
                {
                    Bet = (num / 1000000) + "M";
                }
                else if (num % 100000 == 0)
                {
                    Bet = string.Format("{0:N1}", (double)num / 1000000) + "M";
                }
                else
                {
                    Bet = string.Format("{0:N2}", (double)num / 1000000) + "M";
                }
            }
            else if (num.ToString().Length >= 4)
            {
                // K values keep at most one decimal: 4000 gives 4K, 4500 gives 4.5K, and 12345
                // rounds to 12.3K.
                Bet = num % 1000 == 0 ? (num / 1000).ToString() + "K" : string.Format("{0:N1}", (double)num / 1000) + "K";
            }
            else
            {
                // The custom format 0,0 pads to at least two digits, so 5 gives 05 and 999 gives
                // 999.
                Bet = string.Format("{0:0,0}", num);
            }

            return Bet;
        }
        #endregion
    }

}
