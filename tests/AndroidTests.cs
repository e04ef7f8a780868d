/*
 * Tests of the lobby paths the game takes only on Android: a rewarded ad collected and then found
 * used up, the back key's leave dialog, and a theme fetched from the Android bundles and spun.
 * Each test builds a GameSession, switches Host.Platform to Android before entering the lobby, and
 * then drives the game with clicks, a key press and RunUntil, which pumps frames until its
 * condition holds. The using block disposes the session at the end of each test.
 */
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>The jobs that run only on the device, with the Player's Android setting on (Host.Reset turns it off).</summary>
    public class AndroidTests
    {
        static GameSession InLobbyOnAndroid()
        {
            var session = new GameSession();
            // Set before EnterLobby, so whatever the lobby sets up on entry already sees Android.
            Host.Platform = RuntimePlatform.Android;
            session.EnterLobby();
            return session;
        }

        static bool LeavePopOpen()
        {
            var pop = Object.FindObjectOfType<LeaveGamePop>();
            // Only the clone of the leave prefab counts, matched by its instantiated name, so
            // another LeaveGamePop object does not make the dialog look open.
            return pop != null && pop.name == "fab_Leave_pop(Clone)";
        }

        [Fact]
        public void AWatchedAdsRewardIsCollectedAndTheNextClickFindsNoAd()
        {
            using (var session = InLobbyOnAndroid())
            {
                // The expected balance is read before the click: the server's coins now plus the
                // configured ad reward.
                long coins = session.Server.GetCoins(session.DeviceId) + UserData.gameConf.ad_reward;
                session.Click("ad_btn");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<RewardPanel>() != null && Find("collect_btn") != null));
                Assert.Equal(string.Format("{0:0,0}", UserData.gameConf.ad_reward), Find("coins").GetComponent<Text>().text);
                session.Click("collect_btn");
                // Chips() comes from ThemeSteps; the format groups thousands, so 12500 coins must
                // show as "12,500".
                Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins)));
                Assert.Equal(coins, session.Server.GetCoins(session.DeviceId));

                // A second click finds no ad, so the log must say so.
                Assert.Contains("No advertisements to play", GameSession.Logged(() => session.Click("ad_btn")));
                // The server must have seen click_advertisement once in all, so the second click
                // must not send another.
                Assert.Equal(1, session.Server.Received("click_advertisement"));
            }
        }

        [Fact]
        public void TheBackKeyOpensTheLeavePopStayClosesItAndLeaveQuits()
        {
            using (var session = InLobbyOnAndroid())
            {
                // Escape stands in for the Android back key.
                Player.Program.Key("Escape");
                Assert.True(session.RunUntil(LeavePopOpen));
                session.Click("stay_btn");
                Assert.True(session.RunUntil(() => !LeavePopOpen()));
                Player.Program.Key("Escape");
                Assert.True(session.RunUntil(LeavePopOpen));
                session.Click("leave_btn");
                // Checked right after the click with no frames run, so Leave must ask the host to
                // quit at once.
                Assert.True(Host.QuitRequested);
            }
        }

        [Fact]
        public void AThemeIsDownloadedFromTheAndroidBundlesSpunAndLeft()
        {
            using (var session = InLobbyOnAndroid())
            {
                // The theme is entered only once the server has received bind_fcm exactly once.
                Assert.True(session.RunUntil(() => session.Server.Received("bind_fcm") == 1));
                session.EnterTheme("Wolves");
                Spin(session, null);
                Home(session);
            }
        }
    }
}
