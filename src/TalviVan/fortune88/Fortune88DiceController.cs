/*
 * Runs the dice bonus round shown during free spins. Start builds eight payout tiers from the
 * total bet, hides the dice and waits until SetDiceResult supplies item_list; each tap on touch
 * then plays one stage of rolls. DiceRotaionStart reads the next 3x3 grid through the cursor
 * data_a, data_b, data_c and starts the roll coroutines. OnDiceRotationStop then pays the tier
 * reached when a stage ends. Finally OnDiceRotationStoped waits for a tap, rolls again by itself,
 * or calls BackToNormal, which credits the win, restores the scene and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using LitJson;
using TalviVan;
using TalviVan.dragonsfortune;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.fortune88
{
    public class Fortune88DiceController : MonoBehaviour
    {
        private Text left;
        private Sprite normalDice;
        private Sprite centerDice;
        private Image[] selects = new Image[8];
        private Image[] dice = new Image[9];
        private Button touch;
        private GameObject playTF;
        private Text[] multiples = new Text[8];

        /// <summary>
        /// Set only by SetDiceResult. It is indexed as diceResult[a][b][c][row][col] for stages b 0
        /// to 2, and as diceResult[a][3][row][col] for the single centre grid.
        /// </summary>
        private JsonData diceResult;

        private const float ROTATIONTIME = 2f;
        /// <summary>
        /// Read cursor into diceResult: data_a is the group, data_b the stage (3 is the centre
        /// roll), and data_c the roll within a stage.
        /// </summary>
        private int data_a;
        private int data_b;
        private int data_c;
        /// <summary>
        /// started marks that a new group began, so the next stop resets the remaining-taps label
        /// to 3; ended marks that the last group has been played.
        /// </summary>
        private bool started;
        private bool ended;
        /// <summary>
        /// Winning outer dice so far in the current stage; a count of n selects tier n-1.
        /// </summary>
        private int diceCount;
        /// <summary>
        /// -1 means no result has arrived, and BackToNormal then credits nothing.
        /// </summary>
        private long diceTotalwin = -1;

        Coroutine centerCoroutine;
        Coroutine[] normalCoroutines = new Coroutine[9];

        Coroutine rotationStopCoroutin;
        /// <summary>
        /// Indices of outer dice that already won in this stage; they are not rolled again until
        /// the list is cleared.
        /// </summary>
        private List<int> winDice = new List<int>();

        private Transform free_count;
        /// <summary>
        /// Coin payout per tier, filled in Start and added to the bar by OnMoneyAdd.
        /// </summary>
        private long[] mulConis = new long[8];

        public void Start()
        {
            SlotsMusicPlayer.Instance.PlayFreeBGM();

            // Multipliers applied to one thirtieth of the total bet for tiers 1 to 8.
            double[] multi = new double[] { 48, 88, 188, 288, 488, 888, 2088, 10888 };

            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);

            left = TranformHelper.FindTransformWithName(transform, "time_left").GetComponent<Text>();
            for (int i = 0; i <= 7; i++)
            {
                multiples[i] = TranformHelper.FindTransformWithName(transform, "multiple_" + (i + 1)).GetComponent<Text>();
                // Payout is TotalBets/30 times the tier multiplier, truncated: a total bet of 3000
                // gives 4,800 for tier 1 and 1,088,800 for tier 8.
                mulConis[i] = (long)(ThemeSession.Instance.TotalBets / 30d * multi[i]);
                // The label unit depends on digit count. Eight or more digits show millions in N
                // format plus M. Seven digits show whole thousands plus K, so 1,088,800 becomes
                // 1,088K. Smaller values show the full number with group separators.
                if (mulConis[i].ToString().Length >= 8)
                {
                    multiples[i].text = string.Format("{0:N}", mulConis[i] / 1000000.0) + "M";
                }
                else if (mulConis[i].ToString().Length >= 7)
                {
                    multiples[i].text = string.Format("{0:0,0}", mulConis[i] / 1000) + "K";
                }
                else
                {
                    multiples[i].text = string.Format("{0:0,0}", mulConis[i]);
                }
                selects[i] = TranformHelper.FindTransformWithName(transform, "select_" + (i + 1)).GetComponent<Image>();
                selects[i].gameObject.SetActive(false);
                dice[i] = TranformHelper.FindTransformWithName(transform, "dice_" + (i + 1)).GetComponent<Image>();
            }
            dice[8] = TranformHelper.FindTransformWithName(transform, "dice_" + (9)).GetComponent<Image>();

            // The starting sprites of an outer die and the centre die are kept so overrideSprite
            // can be reset to them between stages.
            normalDice = dice[0].sprite;
            centerDice = dice[4].sprite;

            touch = TranformHelper.FindTransformWithName(transform, "touch").GetComponent<Button>();
            touch.onClick.AddListener(() =>
            {
                TouchOnClick();
            });
            touch.gameObject.SetActive(false);

            transform.SetAsLastSibling();
            foreach (var d in dice)
            {
                d.gameObject.SetActive(false);
            }
            // Dice stay hidden and touch stays inactive until this coroutine sees a result.
            resultReceived = StartCoroutine(OnResultReceived());
            playTF = PlayBarUIController.Instance.basePanel.gameObject;
            // The play bar's base panel is sent behind its siblings while this panel sits on top;
            // BackToNormal moves it back to topJackpotPanel's sibling index.
            playTF.transform.SetAsFirstSibling();

            free_count = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent, "FreeCount");
            if (free_count != null)
            {
                free_count.gameObject.SetActive(false);
            }

            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = Color.white;
        }

        Coroutine resultReceived;
        IEnumerator OnResultReceived()
        {
            StartCoroutine(IsMessageError());
            // Released when SetDiceResult assigns diceResult; the error timer started above runs
            // alongside.
            yield return new WaitUntil(() => diceResult != null);

            touch.gameObject.SetActive(true);
            foreach (var d in dice)
            {
                d.gameObject.SetActive(true);
            }
            // The current free spin is removed from the session only once a result exists.
            ThemeSession.Instance.RemoveCurFreeSpin();
            StopCoroutine(resultReceived);
        }

        IEnumerator IsMessageError()
        {
            yield return new WaitForSeconds(4f);
            // After 4 scaled seconds with no result, an error popup is opened; the wait above
            // keeps running.
            if (diceResult == null)
            {
                SpinErrorPop spinError = new SpinErrorPop();
                if (spinError == null)
                {
                    GameObject go = Instantiate(Resources.Load("prefabs/fab_Spin_error_pop") as GameObject, GameManager.Instance.systemParent.gameObject.transform, false);
                    spinError = go.AddComponent<SpinErrorPop>();
                }
                spinError.Open(true);
            }
        }

        IEnumerator ReduceAni()
        {
            // Pulses the counter twice: up to 2.5 in 0.5 s, back to 1.3 after a 0.5 s delay, then
            // a 1.3 s realtime pause. If iTween throws, the scale is snapped to 1.3 and the error
            // is logged.
            for (int k = 0; k < 2; k++)
            {
                try
                {
                    iTween.ScaleTo(left.gameObject, new Vector3(2.5f, 2.5f, 2.5f), 0.5f);
                    iTween.ScaleTo(left.gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "z", 1.3f, "delay", 0.5f, "time", 0.5f));
                }
                catch (System.Exception e)
                {
                    left.gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                    Debug.LogError(e);
                }
                yield return new WaitForSecondsRealtime(1.3f);

            }
        }

        public void SetDiceResult(JsonData jsonData)
        {
            diceResult = new JsonData();
            diceResult = JsonUtil.GetJsonData(jsonData, "item_list");
            // The win credited later is the total already on the bottom bar plus total_wins
            // truncated to a long: 5000 shown and 12000.7 received give 17000.
            diceTotalwin = BottomBarUIController.Instance.total_win_coins.GetLabelCoins() + (long)JsonUtil.GetFloat(jsonData, "total_wins");
        }

        void TouchOnClick()
        {
            if (diceResult == null)
            {
                return;
            }
            // The label is the only tap counter: at 0 a tap is refused, otherwise "3" becomes "2"
            // and a stage starts.
            if (System.Convert.ToInt32(left.text) - 1 < 0)
            {
                Debug.LogError("Left times is out of range!");
                return;
            }
            left.text = (System.Convert.ToInt32(left.text) - 1) + "";
            StartCoroutine(ReduceAni());
            DiceRotaionStart();
        }

        void DiceRotaionStart()
        {
            touch.gameObject.SetActive(false);
            List<int> threeDices = new List<int>();
            // Stage 3 is the centre roll. Highlights and the win count are cleared, the outer dice
            // get their plain sprite, and only grid cell [1][1] (index 4 in row-major order) is
            // rolled.
            if (data_b == 3)
            {
                for (int j = 0; j < 8; j++)
                {
                    selects[j].gameObject.SetActive(false);
                }
                diceCount = 0;
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        threeDices.Add(System.Convert.ToInt32(JsonMapper.ToJson(diceResult[data_a][data_b][i][j])));
                    }
                }
                // Moving past stage 3 lets the wrap check below move on to the next group.
                data_b++;
                for (int i = 0; i < dice.Length; i++)
                {
                    if (i != 4)
                    {
                        dice[i].overrideSprite = normalDice;
                    }
                }

                //中心骰子的
                centerCoroutine = StartCoroutine(CenterDiceRotate(threeDices[4]));

                winDice.Clear();
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Stages 0 to 2 read roll data_c's 3x3 grid; all nine coroutines start,
                        // but index 4 does nothing in NormalDiceRotate.
                        threeDices.Add(System.Convert.ToInt32(JsonMapper.ToJson(diceResult[data_a][data_b][data_c][i][j])));
                    }
                }
                normalCoroutines = new Coroutine[9];
                dice[4].overrideSprite = centerDice;
                for (int i = 0; i < 9; i++)
                {
                    normalCoroutines[i] = StartCoroutine(NormalDiceRotate(i, threeDices[i]));
                }

                // After a stage's last roll, data_c returns to 0 and data_b advances; data_c == 0
                // is how later code tells a stage just ended. With 2 rolls, roll 1 auto-plays
                // after roll 0, then the stage advances.
                data_c++;
                if (data_c >= diceResult[data_a][data_b].Count)
                {
                    data_b++;
                    data_c = 0;
                    winDice.Clear();
                }
            }
            // Wraps to the next group: once data_a passes the last group the round is marked
            // ended, otherwise started.
            if (data_b > 3)
            {
                data_b = 0;
                data_a++;
                if (data_a >= diceResult.Count)
                {
                    ended = true;
                }
                else
                {
                    started = true;
                }
            }
            // The stop coroutine runs on a fixed timer, independent of the dice animations.
            rotationStopCoroutin = StartCoroutine(OnDiceRotationStop());
        }

        IEnumerator NormalDiceRotate(int dice_index, int result)
        {
            if (dice_index != 4)
            {
                // Dice that already won this stage keep their win frame and are skipped. This
                // check runs before the first yield, so it executes inside DiceRotaionStart, ahead
                // of any winDice.Clear there.
                if (!winDice.Contains(dice_index))
                {
                    SlotsSoundPlayer.Instance.Play("touzi_sound");
                    var DiceAnimationRoll = dice[dice_index].gameObject.AddComponent<FrameAnimation>();
                    DiceAnimationRoll.SetRecover(false);
                    DiceAnimationRoll.InitAnimationList("dice1_roll");
                    DiceAnimationRoll.Play(ROTATIONTIME, 0f, 1);
                    yield return new WaitForSecondsRealtime(1.8f);
                    // A grid value of 1 after the 1.8 s roll is a win: the die is recorded and
                    // diceCount grows. Any other value plays the roll frames again.
                    if (result == 1)
                    {
                        winDice.Add(dice_index);
                        diceCount++;
                        var DiceAnimation = dice[dice_index].gameObject.AddComponent<FrameAnimation>();
                        DiceAnimation.SetRecover(false);
                        DiceAnimation.InitAnimationList("dice1_win");
                        DiceAnimation.Play(ROTATIONTIME, 0f, 1);
                    }
                    else
                    {
                        var DiceAnimation = dice[dice_index].gameObject.AddComponent<FrameAnimation>();
                        DiceAnimation.SetRecover(false);
                        DiceAnimation.InitAnimationList("dice1_roll");
                        DiceAnimation.Play(ROTATIONTIME, 0f, 1);
                    }
                }
            }
        }

        IEnumerator CenterDiceRotate(int result)
        {
            SlotsSoundPlayer.Instance.Play("touzi_sound");
            var RollAnimation = dice[4].gameObject.AddComponent<FrameAnimation>();
            RollAnimation.SetRecover(false);
            RollAnimation.InitAnimationList("dice2_roll");
            RollAnimation.Play(ROTATIONTIME, 0f, 1);
            yield return new WaitForSecondsRealtime(1.8f);
            // The centre result only picks the animation; it never changes diceCount.
            if (result == 1)
            {
                var DiceAnimation = dice[4].gameObject.AddComponent<FrameAnimation>();
                DiceAnimation.SetRecover(false);
                DiceAnimation.InitAnimationList("dice2_win");
                DiceAnimation.Play(ROTATIONTIME, 0f, 1);
            }
            else
            {
                var DiceAnimation = dice[4].gameObject.AddComponent<FrameAnimation>();
                DiceAnimation.SetRecover(false);
                DiceAnimation.InitAnimationList("dice2_roll");
                DiceAnimation.Play(ROTATIONTIME, 0f, 1);
            }
        }

        IEnumerator BackToNormal()
        {
            yield return new WaitForSecondsRealtime(2f);
            if (free_count != null)
            {
                free_count.gameObject.SetActive(true);
            }
            if (diceTotalwin >= 0)
            {
                AddUserCoins.Instance.AddCoins(diceTotalwin, 1.5f, 0f);
            }
            // With no retriggers left the game returns to the normal scene. Otherwise the
            // choose-free-spin panel is rebuilt with the default table's trigger component, and
            // the retrigger lantern is refreshed.
            if (ThemeSession.Instance.RetriggerCount() <= 0)
            {
                AnimationChain.GetInstance().ResetAnimationState();
                UILogicController.Instance.SwitchNormalScene();
            }
            else
            {
                ThemeSession.Instance.RemoveChooseFreeSpin();
                yield return new WaitForSecondsRealtime(0.5f);
                BottomBarUIController.Instance.total_win_coins.SetLabelCoins(0);
                GameObject choosePanel = Instantiate(PlayBarUIController.Instance.ChooseFreeSpinPanel, PlayBarUIController.Instance.basePanel.transform);
                choosePanel.AddComponent(SlotsClasses.GetDefault().GetTriggerFreeSpin());
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
                Fortune88FreeUILogicController freeUIController = GameObject.Find("BackGround").GetComponent<Fortune88FreeUILogicController>();
                if (freeUIController != null)
                {
                    freeUIController.RefreshRetrigger();
                }
            }
            // In both branches the base panel goes back to topJackpotPanel's index, spin is
            // enabled, music follows the free-spin state and this object is destroyed.
            playTF.transform.SetSiblingIndex(TranformHelper.FindTransformWithName(transform.root, "topJackpotPanel").transform.GetSiblingIndex());
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            if (ThemeSession.Instance.IsFreeSpin())
            {
                SlotsMusicPlayer.Instance.PlayFreeBGM();
            }
            else
            {
                SlotsMusicPlayer.Instance.PlayNormalBGM();
            }
            Destroy(gameObject);

        }


        IEnumerator OnDiceRotationStop()
        {
            // The 4 s wait outlasts the 1.8 s roll delay plus the 2 s result animation; sounds
            // then stop and another 1.5 s passes.
            yield return new WaitForSecondsRealtime(4f);
            SlotsSoundPlayer.Instance.Stop();
            yield return new WaitForSecondsRealtime(1.5f);
            // The first stop of a new group resets the label, giving the player 3 taps again.
            if (started)
            {
                left.text = "3";
                started = false;
            }
            for (int j = 0; j < 8; j++)
            {
                selects[j].gameObject.SetActive(false);
            }
            if (diceCount > 0)
            {
                selects[diceCount - 1].gameObject.SetActive(true);
                // Pays only when this stop ended a stage (data_c back to 0): tier diceCount-1 is
                // added and its highlight blinks for 2 s, so 3 winners pay mulConis[2]. Inside a
                // stage the highlight is only shown.
                if (data_c == 0 && data_b <= 3)
                {
                    OnMoneyAdd(diceCount - 1);

                    var mony = StartCoroutine(AddMoneyAni(diceCount - 1));
                    yield return new WaitForSecondsRealtime(2f);
                    // Stopping the blink leaves the highlight in whichever state it had, so it is
                    // forced on again.
                    StopCoroutine(mony);
                    selects[diceCount - 1].gameObject.SetActive(true);
                }
                yield return new WaitForSecondsRealtime(1.5f);
            }
            OnDiceRotationStoped();

        }
        void OnDiceRotationStoped()
        {
            if (ended)
            {
                StartCoroutine(BackToNormal());
            }
            else
            {
                // A stage boundary before stage 3 resets counts, highlights and sprites and waits
                // for a tap. Mid-stage rolls and the stage-3 centre roll start at once.
                if (data_c == 0 && data_b < 3)
                {
                    diceCount = 0;
                    winDice.Clear();
                    for (int j = 0; j < 8; j++)
                    {
                        selects[j].gameObject.SetActive(false);
                    }
                    touch.gameObject.SetActive(true);
                    for (int i = 0; i < dice.Length; i++)
                    {
                        if (i == 4)
                        {
                            dice[i].overrideSprite = centerDice;
                        }
                        else
                        {
                            dice[i].overrideSprite = normalDice;
                        }
                    }
                }
                else
                {
                    DiceRotaionStart();
                }
            }
        }

        void OnMoneyAdd(int multIdex)
        {
            Debug.LogWarning("multIdex:" + multIdex);
            // Animates the tier payout into the bottom bar over 2 s; the user's coins are credited
            // from diceTotalwin in BackToNormal.
            BottomBarUIController.Instance.total_win_coins.AddCoins(mulConis[multIdex], 2.0f, 0f);
        }

        /// <summary>
        /// Toggles the highlight every 0.4 s without end; the caller has to stop it.
        /// </summary>
        IEnumerator AddMoneyAni(int dice)
        {
            bool state = !selects[dice].gameObject.activeInHierarchy;
            while (true)
            {
                yield return new WaitForSecondsRealtime(0.4f);
                selects[dice].gameObject.SetActive(state);
                state = !state;
            }
        }
    }
}
