/*
 * Runs this theme's jackpot bonus. ShowJackPotScene creates the jackpot object and fills its
 * "playjackpot" and "showjackpot" panels with jackpot, balance, bet and win values. It then takes
 * the gem list from the spin result and binds every button under "hongbaopanel". Each click plays
 * the envelope and click animations and reveals the next gem colour from the list, in order. When
 * the click count equals the list length, the remaining buttons lock and SwitchScene runs a timed
 * ending. The times field is the shared click counter: it both picks the gem and detects the end.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoJackpotPlayingController : JackPotPlayingController
    {
        private GameObject playJackPot;
        private GameObject showJackPot;
        /// <summary>
        /// Found in Awake on the "BackGround" object, so that object must exist with a
        /// Zhaocaijinbao component before this controller wakes.
        /// </summary>
        private Zhaocaijinbao zhaocai;
        private const float AN_TIME = 1f;
        private const float WAIT_TIME = 0.5f;
        private const float SWITCH_TIME = 2f;
        private const float AN_TIME1 = 3f;
        private const float AN_TIME2 = 1.5f;
        /// <summary>
        /// Gem codes from the spin result, used in click order. Its Count is the number of
        /// envelopes the player opens.
        /// </summary>
        private List<int> curGemsList;

        private Button[] btns;
        /// <summary>
        /// Number of gems already revealed, which is also the next index into curGemsList.
        /// </summary>
        private int times;


        public ZhaocaijinbaoJackpotPlayingController() : base() { }

        protected override void Awake()
        {
            GameObject obj = GameObject.Find("BackGround");
            zhaocai = obj.GetComponent<Zhaocaijinbao>();
        }
        protected override void Start()
        {
            base.Start();
        }

        public override void PlayJackPotAn()
        {
            // Sets both of the base's jackpot time values to AN_TIME2 (1.5 seconds), then plays
            // the "happy" animation followed by "normal_1", passing AN_TIME1 (3 seconds).
            jackPotMaxTimes = AN_TIME2;
            jackPotMiniTimes = AN_TIME2;
            zhaocai.PlayCaiShengAn("happy", true, "normal_1", true, AN_TIME1);
        }
        public IEnumerator SetCaiShengAn()
        {
            yield return new WaitForSecondsRealtime(AN_TIME1);
            zhaocai.PlayCaiShengAn("normal_1", true, null, false, 0);
        }

        public override void ShowJackPotScene()
        {
            base.ShowJackPotScene();
            isShow = true;
            // The instance is parented to this controller and pops in at the adapted scale.
            jackPot = GameObject.Instantiate(jackpotobject, transform, false);
            jackPot.AddComponent<PopUp>().InitPop(true);
            playJackPot = TranformHelper.FindTransformWithName(jackPot.transform, "playjackpot").gameObject;
            showJackPot = TranformHelper.FindTransformWithName(jackPot.transform, "showjackpot").gameObject;
            UpdateText();
            // The cast requires the spin result to be a ZhaocaijinbaoSpinResult, which this
            // theme's SlotsClasses mapping supplies.
            ZhaocaijinbaoSpinResult result = (ZhaocaijinbaoSpinResult)spinResult;
            curGemsList = result.gemslist;
            // Must come after the panel lookups, because SetHongBaoBtn returns early when
            // playJackPot is null.
            SetHongBaoBtn();
        }
        void UpdateText()
        {
            JsonData jpInfo = ThemeSession.Instance.Jackpotinfo;
            // The tier values on the play panel have no prefix. The mini value, the balance, the
            // bet and the win get "$".
            SetText(playJackPot, "playgrand", JsonUtil.GetLong(jpInfo, "grand"), string.Empty);
            SetText(playJackPot, "playmajor", JsonUtil.GetLong(jpInfo, "major"), string.Empty);
            SetText(playJackPot, "playminor", JsonUtil.GetLong(jpInfo, "minor"), string.Empty);
            SetText(playJackPot, "playmini", JsonUtil.GetLong(jpInfo, "mini"), "$");
            SetText(playJackPot, "playusercoin", EvleRio.UserData.user.GetCoins(), "$");
            SetText(playJackPot, "playbet", ThemeSession.Instance.TotalBets, "$");
            // The play panel's win starts at 0, while the summary panel shows jackpotCoins.
            SetText(playJackPot, "playwin", 0, "$");

            SetText(showJackPot, "showusercoin", EvleRio.UserData.user.GetCoins(), "$");
            SetText(showJackPot, "showbet", ThemeSession.Instance.TotalBets, "$");
            SetText(showJackPot, "showwin", jackpotCoins, "$");
            SetText(showJackPot, "jackpotwin", jackpotCoins, "$");

            Image type = showJackPot.transform.Find("jackpottype").GetComponent<Image>();
            // The sprite path is the lower-cased theme resource name, then "/jackpot/", then the
            // tier name, for example ending in "/jackpot/major". An unmapped tier gives an empty
            // name.
            type.sprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/" + GetJackpotTypeString(jackpotType));
            type.SetNativeSize();
        }
        private string GetJackpotTypeString(JackpotType type)
        {
            switch (type)
            {
                case JackpotType.MINI:
                    return "mini";
                case JackpotType.MINOR:
                    return "minor";
                case JackpotType.MAJOR:
                    return "major";
                case JackpotType.GRAND:
                    return "grand";
                default:
                    return string.Empty;
            }
        }
        void SetHongBaoBtn()
        {
            if (playJackPot == null)
            {
                return;
            }
            // The panel is found by a name search over the whole scene, not only inside the
            // jackpot instance.
            GameObject hongparent = GameObject.Find("hongbaopanel").gameObject;
            if (hongparent != null)
            {
                btns = hongparent.GetComponentsInChildren<Button>();
                // Each lambda captures its own btn, because a C# foreach variable is fresh on each
                // iteration.
                foreach (Button btn in btns)
                {
                    btn.onClick.AddListener(() =>
                    {
                        ClickBtn(btn);
                    });
                }
            }
        }

        void ClickBtn(Button btn)
        {
            // Disabling the button first keeps the same envelope from being counted twice.
            btn.interactable = false;
            Image bg = btn.GetComponent<Image>();
            Image bao = btn.transform.Find("hongbao").GetComponent<Image>();
            Image click = btn.transform.Find("click").GetComponent<Image>();
            ISymbolAnimation clickAn = SymbolAnimationBuilder.BuildSymbolAnimation(click, "click");
            clickAn.Play(AN_TIME, 0, 1);

            ISymbolAnimation baoAn = SymbolAnimationBuilder.BuildSymbolAnimation(bao, "hongbao");
            baoAn.Play(AN_TIME, 0, 1);

            // The envelope hides after its 1-second animation while the gem reveal runs alongside
            // it.
            StartCoroutine(ClearHongBao(bao));
            StartCoroutine(PlayDiamondAn(bg));
        }

        IEnumerator ClearHongBao(Image bao)
        {
            yield return new WaitForSecondsRealtime(AN_TIME);
            bao.gameObject.SetActive(false);
        }
        IEnumerator PlayDiamondAn(Image dim)
        {
            // The name is taken and the counter advanced before any wait, so a quick second click
            // gets the next gem and not the same one.
            string diamondName = NextDiamondAnimationName();
            // EndClick runs on the click that uses the last gem, before that gem's own reveal
            // finishes.
            EndClick();
            yield return new WaitForSecondsRealtime(WAIT_TIME);
            FrameAnimation diamondAnimation = SymbolAnimationBuilder.BuildFrameAnimation(dim, diamondName);
            diamondAnimation.SetRecover(false);
            diamondAnimation.Play(AN_TIME, 0f, 1);
            yield return new WaitForSecondsRealtime(WAIT_TIME);
            // After another 0.5 seconds the button's image is overridden with the static gem
            // sprite of the same name, so the revealed colour stays after the animation.
            dim.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/" + diamondName);
        }
        private string NextDiamondAnimationName()
        {
            // The post-increment means the first click reads index 0. Codes 1 to 4 map to purple,
            // green, blue and red, and any other code gives an empty name. EndClick disables every
            // button once times reaches Count, which keeps later clicks from reading past the
            // list.
            switch (curGemsList[times++])
            {
                case 1://紫色
                    return "purple";
                case 2://绿色
                    return "green";
                case 3://蓝色
                    return "blue";
                case 4://红色
                    return "red";
                default:
                    return string.Empty;
            }
        }
        private void EndClick()
        {
            // For example, with three gems the third click makes times 3 and ends the round.
            if (curGemsList.Count == times)
            {
                foreach (Button btn in btns)
                {
                    if(btn.interactable == true)
                    {
                        btn.interactable = false;
                    }
                }
                StartCoroutine(SwitchScene());
            }
        }

        /// <summary>
        /// The timeline starts after the last click. At 2 s "getjackpot" pops in. At 4 s the play
        /// panel hides, the summary pops in, and the bottom bar counts jackpotCoins up over 2 s. At
        /// 6 s the summary fades out over 0.5 s. At 8 s the controller closes. Real-time waits
        /// ignore Time.timeScale.
        /// </summary>
        IEnumerator SwitchScene()
        {
            yield return new WaitForSecondsRealtime(SWITCH_TIME);
            //进入Jackpot界面
            GameObject WinJackPot = TranformHelper.FindTransformWithName(playJackPot.transform, "getjackpot").gameObject;
            WinJackPot.SetActive(true);
            WinJackPot.AddComponent<PopUp>().InitPop(true);

            yield return new WaitForSecondsRealtime(SWITCH_TIME);
            //出现动画
            playJackPot.SetActive(false);
            PopUp up = showJackPot.AddComponent<PopUp>();
            up.InitPop(true);

            BottomBarUIController.Instance.total_win_coins.AddCoins(jackpotCoins, SWITCH_TIME, 0f);
            yield return new WaitForSecondsRealtime(SWITCH_TIME);

            up.DestroyPop();

            yield return new WaitForSecondsRealtime(SWITCH_TIME);
            CloseAfterSwitch();
        }

        private void SetText(GameObject parent, string textName, long coin, string slogan)
        {
            Text text = TranformHelper.FindTransformWithName(parent.transform, textName).GetComponent<Text>();
            // The format "{0:0,0}" would print zero as "00", so zero is written directly. For
            // example, 0 with "$" gives "$0", and 1500 gives "$1,500".
            if (coin == 0)
            {
                text.text = slogan + coin;
                return;
            }
            text.text = slogan + string.Format("{0:0,0}", coin);
        }

        void CloseAfterSwitch()
        {
            Close();
        }

    }
}
