/*
 * Runs the lobby scene through a GameSession and compares what the UI shows with the client's
 * state (ThemeManager, UserData, LobbySceneManager) and with the server's coin balance and request
 * counts. It covers theme icons, jackpot tickers, room switching, bonuses and the wheel, levels,
 * and the update and network pop-ups. Each test opens its own session, and some seed the server's
 * player data through the constructor's callback before starting. RunUntil with a predicate that
 * never holds is used to let game time pass before checking that nothing changed.
 */
using System.Linq;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// GameObject.Find only returns active objects, so null also means the object is hidden.
        /// </summary>
        static GameObject Find(string name) { return GameObject.Find(name); }
        static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
        /// <summary>
        /// The lobby's coin label, formatted with group separators.
        /// </summary>
        static string Chips() { return TextOf("chips_text"); }

        [Fact]
        public void TheLobbyShowsTheServersThemesAsIconsInPagedGroups()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                var icons = Object.FindObjectsOfType<ThemeListBtnManager>();
                // One icon per theme in the normal list, and one group object per normal theme
                // group.
                Assert.Equal(ThemeManager.GetInstance().GetNormalList().Count, icons.Length);
                Assert.NotNull(Find("Wolves"));
                Assert.Equal(ThemeManager.GetInstance().GetNormalThemeGroups().Count, Object.FindObjectsOfType<LobbyThemeGroup>().Length);
                Assert.NotNull(Find("point"));
            }
        }

        [Fact]
        public void JackpotTickersCountUpTheLightningLinkPairsToo()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                var all = Object.FindObjectsOfType<LobbyJackpot>();
                // The three tickers under the lightning-link prefab plus jackpot_4 make the four
                // checked.
                var tickers = all.Where(j => j.transform.parent.name == "home__prefabs__fab_lightning_link_right(Clone)")
                    .Append(all.First(j => j.name == "jackpot_4")).ToList();
                Assert.Equal(4, tickers.Count);
                session.RunUntil(() => false, 0.5);
                var before = tickers.Select(Value).ToList();
                session.RunUntil(() => false, 0.5);
                // Each ticker's second reading must exceed its first, and the first must already
                // be above zero.
                Assert.All(tickers.Zip(before, (t, b) => Value(t) > b && b > 0), Assert.True);
            }
        }

        /// <summary>
        /// Strips the thousands commas, so "1,234,567" becomes 1234567.
        /// </summary>
        static long Value(LobbyJackpot ticker) { return long.Parse(ticker.GetComponent<Text>().text.Replace(",", "")); }

        [Fact]
        public void TheHighRollerRoomShowsItsOwnThemesAndJackpotsAndReturns()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                session.Click("high_roller_btn");
                // The room is ready when the high-roller button is gone and the grand label is
                // filled in.
                Assert.True(session.RunUntil(() => Find("high_roller_btn") == null && Find("grand_text") != null && TextOf("grand_text") != ""));
                Assert.Equal("vip", LobbySceneManager.lobby_scene_type);
                Assert.Equal(ThemeManager.GetInstance().GetVipList().Count, Object.FindObjectsOfType<ThemeListBtnManager>().Length);

                session.Click("home_btn");
                // Home restores the normal lobby: the button is back and the grand label is gone.
                Assert.True(session.RunUntil(() => Find("high_roller_btn") != null && Find("grand_text") == null));
                Assert.Equal("normal", LobbySceneManager.lobby_scene_type);
            }
        }

        [Fact]
        public void TheTimingBonusIsCollectedOnceThenCountsDown()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("timing_btn");
                // A countdown starting at 02:59 shows the bonus was just taken.
                Assert.True(session.RunUntil(() => Find("timing_count_down") != null && TextOf("timing_count_down").StartsWith("02:59")));
                // The reward is measured from the server's balance, not from the UI.
                long reward = session.Server.GetCoins(session.DeviceId) - coins;
                Assert.True(reward > 0);
                // "{0:0,0}" groups thousands and pads to at least two digits, so 1500000 gives
                // "1,500,000" and 5 gives "05".
                Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins + reward), 10));
                // Another second must leave the label unchanged and the button gone, so the bonus
                // is paid only once.
                session.RunUntil(() => false, 1);
                Assert.Equal(string.Format("{0:0,0}", coins + reward), Chips());
                Assert.Null(Find("timing_btn"));

                // The rooms' labels start from the user's coins, which hold the bonus.
                session.Click("high_roller_btn");
                // Both rooms' chip labels must show the balance including the bonus.
                Assert.True(session.RunUntil(() => Find("high_roller_btn") == null && Find("grand_text") != null && Find("chips_text") != null && Chips() == string.Format("{0:0,0}", coins + reward), 5));
                session.Click("home_btn");
                Assert.True(session.RunUntil(() => Find("grand_text") == null && Find("chips_text") != null && Chips() == string.Format("{0:0,0}", coins + reward), 5));
            }
        }

        [Fact]
        public void TheDailyWheelSpinsPaysAndCloses()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                Assert.True(session.RunUntil(() => Find("wheel") != null));
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("wheel/spin");
                // The result label must match the client's recorded wheel win, which must be
                // positive.
                Assert.True(session.RunUntil(() => Find("you_win_text") != null && UserData.wheelData.GetWheelWins() > 0
                    && TextOf("you_win_text") == string.Format("{0:0,0}", UserData.wheelData.GetWheelWins()), 15));
                long win = session.Server.GetCoins(session.DeviceId) - coins;
                // The server's credit equals the win the client shows.
                Assert.Equal(UserData.wheelData.GetWheelWins(), win);
                session.Click("collect_btn");
                Assert.True(session.RunUntil(() => Find("wheel") == null && Chips() == string.Format("{0:0,0}", coins + win), 15));
                // After collecting, the client's own coin count agrees with the server.
                Assert.Equal(coins + win, UserData.user.GetCoins());
            }
        }

        [Fact]
        public void AWheelSpinTheServerRefusesPaysNothing()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                Assert.True(session.RunUntil(() => Find("wheel") != null));
                // The next daily_wheel_spin fails with code 200100. The result view still appears,
                // but the win stays 0 and the balance is unchanged.
                session.Server.FailNext("daily_wheel_spin", 200100);
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("wheel/spin");
                Assert.True(session.RunUntil(() => Find("result") != null, 15));
                Assert.Equal(0L, UserData.wheelData.GetWheelWins());
                Assert.Equal(coins, session.Server.GetCoins(session.DeviceId));
            }
        }

        [Fact]
        public void TheLevelShowsAndNoAdIsPlayedOnThisPlatform()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                Assert.True(session.RunUntil(() => Find("lev_text") != null));
                Assert.Equal(UserData.user.GetUserLevel().ToString(), TextOf("lev_text"));
                session.Click("ad_btn");
                session.RunUntil(() => false, 1);
                // The ad click must send no click_advertisement within a second.
                Assert.Equal(0, session.Server.Received("click_advertisement"));
            }
        }

        [Fact]
        public void ASpinPastTheLevelsExperienceIsPushedAsALevelUpAndShown()
        {
            // exp is preset to 1999 so the first spin in Wolves takes the player to level 2.
            using (var session = new GameSession(data => data["new_player"]["exp"] = 1999))
            {
                session.EnterLobby();
                session.EnterTheme("Wolves");
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<TalviVan.LevelUpPlayer>() != null));
                Assert.Equal(2, UserData.user.GetUserLevel());
                Assert.True(session.RunUntil(() => TextOf("Label_Lev") == "2"));
            }
        }

        [Fact]
        public void AForcedUpdateOpensItsPopupAndClosingItQuits()
        {
            // With oldest_verison at 9.0.0 the update pop-up is expected at start, and closing it
            // asks the host to quit.
            using (var session = new GameSession(data => data["update_info"]["oldest_verison"] = "9.0.0"))
            {
                session.Start();
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<ForceUpdatePop>() != null));
                Assert.Equal("Please update app to continue.", TextOf("title_text"));
                session.Click("close_btn");
                Assert.True(Host.QuitRequested);
            }
        }

        [Fact]
        public void TheLostNetworkPopupShowsWhenTheServerStopsAndClosesWhenItIsBack()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                // Ports and the register count are kept so the server restarts on the same ports,
                // and one new register can be counted.
                int tcp = session.Server.TcpPort, http = session.Server.HttpPort, registers = session.Server.Received("register");
                var down = GameSession.Logged(() =>
                {
                    session.Server.Stop();
                    // The client finds the connection gone when it next sends, as its heartbeat does.
                    EvviRex.MessageSender.getInstance().Echo();
                    EvviRex.MessageSender.getInstance().Echo();
                    Assert.True(session.RunUntil(() => GameManager.Instance.NetErrorPop != null && GameManager.Instance.NetErrorPop.gameObject.activeInHierarchy));
                    // The extra 3 of run time lets reconnect attempts happen while the server is
                    // down, so the log check covers them.
                    session.RunUntil(() => false, 3);
                });
                // Refused connects are failures: nothing counts as connected while the server is down.
                Assert.DoesNotContain(down, line => line.StartsWith("Connected to remote server"));
                Assert.True(GameManager.Instance.NetErrorPop.gameObject.activeInHierarchy);
                var back = GameSession.Logged(() =>
                {
                    session.Server.Start(tcp, http);
                    Assert.True(session.RunUntil(() => !GameManager.Instance.NetErrorPop.gameObject.activeInHierarchy));
                });
                // Once the server is back, the pop-up closes after exactly one connect and one new
                // register.
                Assert.Single(back, line => line.StartsWith("Connected to remote server"));
                Assert.Equal(registers + 1, session.Server.Received("register"));
            }
        }
    }
}
