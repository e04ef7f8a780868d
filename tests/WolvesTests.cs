/*
 * Plays the Wolves theme through a GameSession: entering it, a plain spin, line wins, the huge-win
 * scene, bet changes and auto spin, free spins, the pay table, going home and spin errors.
 * Wolves() enters the lobby and then the theme. Each test scripts the next spin replies with
 * SetTestData, clicks the play bar's buttons and runs frames until the expected object or state
 * shows. Scripted replies stay in force until replaced, so NoScatter keeps later and automatic
 * spins from drawing scatters.
 */
using System.Linq;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>Playing a slot theme, on Wolves (5 columns of 3 rows, 25 lines; 2 is a wolf, 0 the scatter).</summary>
    public class WolvesTests
    {
        /// <summary>
        /// Symbol 2 fills the middle row on all five reels; one line pays 50,000 at win_ratio 2.
        /// </summary>
        const string Win = "{\"item_list\":[[3,2,6],[4,2,7],[5,2,8],[6,2,9],[7,2,10]],\"hit_lines\":[[1,2,5,50000]],\"total_wins\":50000,\"win_ratio\":2}";
        /// <summary>
        /// Same grid, but 250,000 at win_ratio 100, which the client classes as HUGE_WIN.
        /// </summary>
        const string BigWin = "{\"item_list\":[[3,2,6],[4,2,7],[5,2,8],[6,2,9],[7,2,10]],\"hit_lines\":[[1,2,5,250000]],\"total_wins\":250000,\"win_ratio\":100}";
        /// <summary>
        /// One scatter 0 each on columns 1, 2 and 3, no win, and free_spin_count 3.
        /// </summary>
        const string FreeSpins = "{\"item_list\":[[3,4,6],[0,5,7],[5,0,8],[6,7,0],[7,8,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0,\"free_spin_count\":3}";
        /// <summary>
        /// No 0 anywhere and no win.
        /// </summary>
        const string NoScatter = "{\"item_list\":[[3,4,6],[4,5,7],[5,6,8],[6,7,9],[7,8,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0}";

        static GameSession Wolves()
        {
            var session = new GameSession();
            session.EnterLobby();
            session.EnterTheme("Wolves");
            return session;
        }

        /// <summary>A spin without scatters: a drawn one may win free spins by chance.</summary>
        static void Spin(GameSession session)
        {
            GameSession.SetTestData(NoScatter);
            session.Click("Button_Spin");
            // A non-null SpinResult with the reels idle marks the spin as finished.
            Assert.True(session.RunUntil(() => ThemeSession.Instance.SpinResult != null && Idle()));
        }

        [Fact]
        public void EnteringWolvesBuildsItsScene()
        {
            using (var session = Wolves())
            {
                Assert.Equal("wolves", ThemeSession.Instance.ThemeName);
                Assert.IsAssignableFrom<NormalUILogicController>(UILogicController.Instance);
                Assert.Equal(5, RotationController.Instance.GetComponentsInChildren<RotationUnit>().Length);
                Assert.NotNull(PlayBarUIController.Instance);
                Assert.NotNull(Object.FindObjectOfType<TopBarUIController>());
            }
        }

        [Fact]
        public void ASpinTakesTheBetAndTheReelsStopOnTheReply()
        {
            using (var session = Wolves())
            {
                // After the spin the balance has lost one bet and gained the reply's TotalWins,
                // which is 0 with NoScatter.
                long coins = session.Server.GetCoins(session.DeviceId);
                long bet = ThemeSession.Instance.TotalBets;
                Spin(session);
                var result = ThemeSession.Instance.SpinResult;
                Assert.Equal(coins - bet + result.TotalWins, session.Server.GetCoins(session.DeviceId));
                // GetItemList(2)[1] is column 2, row 1, the middle cell that the reel must show.
                Assert.Equal(result.GetItemList(2)[1].symbol.ItemID, RotationController.Instance.GetItemImage(2, 1).Item.symbol.ItemID);
                Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins - bet + result.TotalWins)));
            }
        }

        [Fact]
        public void AWinningSpinShowsItsLineCountsTheWinAndPaysIt()
        {
            using (var session = Wolves())
            {
                long coins = session.Server.GetCoins(session.DeviceId);
                long bet = ThemeSession.Instance.TotalBets;
                GameSession.SetTestData(Win);
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<LineAnimationPlayer>() != null));
                // On failure the current label text is reported.
                Assert.True(session.RunUntil(() => Find("Label_Win").GetComponent<Text>().text == "$50,000"), Find("Label_Win").GetComponent<Text>().text);
                Assert.Equal(coins - bet + 50000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins - bet + 50000)));
            }
        }

        [Fact]
        public void ABigWinRatioPlaysTheHugeWinScene()
        {
            using (var session = Wolves())
            {
                GameSession.SetTestData(BigWin);
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<HugeWinAnimationPlayer>() != null));
                Assert.Equal(WinType.HUGE_WIN, ThemeSession.Instance.SpinResult.WinType);
            }
        }

        [Fact]
        public void TheBetChangesAndIsKeptForTheThemeAndAutoSpinRunsUntilTurnedOff()
        {
            using (var session = Wolves())
            {
                // Set first so every spin started here, by Button_Max or by auto spin, is
                // scatter-free.
                GameSession.SetTestData(NoScatter);
                long first = ThemeSession.Instance.TotalBets;
                session.Click("Button_Plus");
                // One step up from the first entry of TotalBetsList.
                Assert.Equal(ThemeSession.Instance.TotalBetsList[1], ThemeSession.Instance.TotalBets);
                // Button_Max jumps to the last bet and starts a spin, whose result the next line
                // waits for.
                session.Click("Button_Max");
                Assert.Equal(ThemeSession.Instance.TotalBetsList.Last(), ThemeSession.Instance.TotalBets);
                Assert.True(session.RunUntil(() => ThemeSession.Instance.SpinResult != null && Idle()));
                session.Click("Button_Minus");
                long kept = ThemeSession.Instance.TotalBets;
                Assert.NotEqual(first, kept);
                // The chosen bet is stored as decimal text under the theme's PlayerPrefs key.
                Assert.Equal(kept.ToString(), PlayerPrefs.GetString("Wolves_PRODUCTION_TotalBets"));

                // The auto button's name carries its current state: Button_Auto_false turns auto
                // on, Button_Auto_true turns it off.
                session.Click("Button_Auto_false");
                Assert.True(UILogicController.Instance.IsAutoSpin);
                // At least four spin requests within 30, counting the one sent by Button_Max.
                Assert.True(session.RunUntil(() => session.Server.Received("slots_spin") >= 4, 30));
                session.Click("Button_Auto_true");
                Assert.False(UILogicController.Instance.IsAutoSpin);
                Assert.True(session.RunUntil(() => Idle()));
                int spins = session.Server.Received("slots_spin");
                // Waiting 2 more sends no further request once auto is off.
                session.RunUntil(() => false, 2);
                Assert.Equal(spins, session.Server.Received("slots_spin"));
            }
        }

        [Fact]
        public void FreeSpinsStartFromTheTriggerPlayDownAndTheStatementReturnsToNormalPlay()
        {
            using (var session = Wolves())
            {
                GameSession.SetTestData(FreeSpins);
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<TriggerFreeSpin>() != null));
                session.WaitForButton("start");
                // Free spins are answered with NoScatter so they cannot retrigger.
                GameSession.SetTestData(NoScatter);
                session.Click("start");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                session.WaitForButton("collect", 60);
                // The one subtracted is the trigger spin, which is the session's first request.
                Assert.Equal(3, session.Server.Received("slots_spin") - 1);
                // Free-spin wins are already in the server balance before collect, so the chips
                // label must settle on it.
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("collect");
                Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
                Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins)));
            }
        }

        [Fact]
        public void ThePayTableOpensAndPages()
        {
            using (var session = Wolves())
            {
                session.Click("Button_PayTable");
                Assert.True(session.RunUntil(() => Find("PaytableParent") != null));
                // Paging is exercised once; closing must remove the PaytableParent.
                session.Click("Button_Next");
                session.Click("Button_Close");
                Assert.True(session.RunUntil(() => Find("PaytableParent") == null));
            }
        }

        [Fact]
        public void HomeGoesBackToTheLobbyWithTheProfileReloaded()
        {
            using (var session = Wolves())
            {
                Spin(session);
                int profiles = session.Server.Received("get_profile");
                Home(session);
                // Going home requests the profile again, and the lobby chips show the server
                // balance.
                Assert.True(session.Server.Received("get_profile") > profiles);
                Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", session.Server.GetCoins(session.DeviceId))));
            }
        }

        [Fact]
        public void ASpinErrorShowsItsPopupAndATimeoutLetsThePlayerSpinAgain()
        {
            using (var session = Wolves())
            {
                // A failed slots_spin shows SpinErrorPop and leaves the reels idle.
                session.Server.FailNext("slots_spin", 1);
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<SpinErrorPop>() != null && Idle()));

                // With a timeout of 1 the dropped reply is given up, the game returns to idle, and
                // a scripted spin then completes normally.
                PritaTra.Constants.SetTimeOut(1);
                session.Server.DropNext("slots_spin");
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Idle(), 30));
                Spin(session);
            }
        }
    }
}
