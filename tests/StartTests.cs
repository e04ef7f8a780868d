using System.Linq;
using EvleRio;
using EvviRex;
using PritaTra;
using TalviVan;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        static bool InScene(string name) { return Host.ActiveSceneName == name; }

        /// <summary>Replaces a setting's text in the game's Resources/game.json, which the next start reads.</summary>
        static void EditConfig(string from, string to)
        {
            // Host.ResourcesPath is the session's own copy of game.json, so edits never touch the
            // project's file.
            string config = System.IO.Path.Combine(Host.ResourcesPath, "game.json");
            // string.Replace is literal: if the from text does not match the file's spacing
            // exactly, nothing changes and the test runs on the old setting.
            System.IO.File.WriteAllText(config, System.IO.File.ReadAllText(config).Replace(from, to));
        }

        [Fact]
        public void StartRegistersLoadsAndShowsTheServersCoinsInTheLobby()
        {
            using (var session = new GameSession())
            {
                // Set before Start so the lobby's label can show the server's value, 1,234,567
                // with grouping.
                session.Server.SetCoins(session.DeviceId, 1234567);
                session.Start();
                Assert.True(session.RunUntil(() => GameObject.Find("playGameBtn") != null), "the first-load Facebook panel");
                Assert.Equal(1, session.Server.Received("register"));
                foreach (var cmd in new[] { "slots_theme_list", "get_profile", "shop_item_list", "get_promotion_list", "get_money_box", "game_config" })
                    Assert.True(session.Server.Received(cmd) >= 1, cmd);

                session.Click("playGameBtn");
                Assert.True(session.RunUntil(() => InScene("lobby") && GameObject.Find("chips_text") != null
                    && GameObject.Find("chips_text").GetComponent<Text>().text == "1,234,567"));
                Assert.Equal(36, ThemeManager.GetInstance().GetNormalList().Count);
                Assert.True(LobbyResourcesLoader.BaseResourcesLoader.IsFinished());
            }
        }

        [Fact]
        public void ADefaultThemeOpensStraightIntoThatTheme()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                session.EnterTheme("Wolves");
                session.Quit();
                // Quit keeps the data folder and the edited config, so only the default theme
                // differs on the next start.
                EditConfig("\"default_theme\": \"\"", "\"default_theme\": \"Wolves\"");
                session.Start();
                Assert.True(session.RunUntil(() => InScene("Theme") && UILogicController.Instance != null
                    && RotationController.Instance != null && RotationController.Instance.Status == SpinState.STATUS_IDLE, 60));
            }
        }

        [Fact]
        public void AHostNameThatDoesNotResolveShowsTheLostNetworkPopup()
        {
            using (var session = new GameSession())
            {
                // The .invalid domain never resolves, so the connection fails and the lost-network
                // popup must appear.
                EditConfig("\"remote_host\": \"127.0.0.1\"", "\"remote_host\": \"nohost.invalid\"");
                session.Start();
                Assert.True(session.RunUntil(() => GameManager.Instance.NetErrorPop != null && GameManager.Instance.NetErrorPop.gameObject.activeInHierarchy));
            }
        }

        [Fact]
        public void NothingIsSentUntilRegisterSucceeds()
        {
            using (var session = new GameSession())
            {
                session.Server.FailNext("register", 1);
                session.Start();
                // A fixed two-second run whose result is ignored, giving any wrongly sent request
                // time to reach the server.
                session.RunUntil(() => false, 2);
                Assert.Equal(1, session.Server.Received("register"));
                Assert.Equal(0, session.Server.Received("get_profile"));
                Assert.Equal(TcpClient.NetState.Established, TcpClient.Instance.GetNetworkStatus());
            }
        }

        [Fact]
        public void ATimedOutReplyIsSentAgainAndLoadingGoesOn()
        {
            // The server's copied data file gets a one-second spin timeout.
            using (var session = new GameSession(data => data["game_config"]["spin_time_out"] = 1))
            {
                // The client waits one second too, so the dropped reply times out and is resent
                // quickly.
                Constants.SetTimeOut(1);
                session.Server.DropNext("shop_item_list");
                session.Start();
                Assert.True(session.RunUntil(() => GameObject.Find("playGameBtn") != null));
                // Two requests: the dropped one and its resend.
                Assert.Equal(2, session.Server.Received("shop_item_list"));
            }
        }

        [Fact]
        public void AnErrorCodeKeepsTheLoadingGateShut()
        {
            using (var session = new GameSession())
            {
                session.Server.FailNext("get_money_box", 1);
                session.Start();
                // Waits until game_config is answered and base loading is done, so the shut gate
                // can only come from the failed get_money_box.
                Assert.True(session.RunUntil(() => session.Server.Received("game_config") == 1 && LobbyResourcesLoader.GameBase != null && LobbyResourcesLoader.GameBase.IsFinished()));
                session.RunUntil(() => false, 2);
                Assert.True(InScene("Loading_game"));
                Assert.Null(GameObject.Find("playGameBtn"));
            }
        }
    }
}
