using TalviVan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The steps the themes' tests share: finding objects, waiting for the reels, entering a theme, spinning a result.</summary>
    public static class ThemeSteps
    {
        public static GameObject Find(string name) { return GameObject.Find(name); }

        public static string Chips() { return Find("chips_text").GetComponent<Text>().text; }

        /// <summary>The reels stand and the spin button takes clicks.</summary>
        public static bool Idle()
        {
            return RotationController.Instance.Status == SpinState.STATUS_IDLE && BottomBarUIController.Instance.mButton_Spin.interactable
                && UILogicController.Instance != null;
        }

        /// <summary>A player of this level (themes unlock by level) in the theme.</summary>
        public static GameSession EnterAtLevel(string theme, int level)
        {
            var session = new GameSession(data => data["new_player"]["level"] = level);
            session.EnterLobby();
            session.EnterTheme(theme);
            return session;
        }

        /// <summary>Clicks Home and waits for the lobby; the theme's teardown logs no exception.</summary>
        public static void Home(GameSession session)
        {
            Assert.Empty(GameSession.Logged(() =>
            {
                session.Click("Home");
                Assert.True(session.RunUntil(() => UnityEngine.StandIn.Host.ActiveSceneName == "lobby" && Find("chips_text") != null));
            }, LogType.Exception));
        }

        /// <summary>Spins with this result as the reply and waits until the reels stopped on it.</summary>
        public static void Spin(GameSession session, string result)
        {
            GameSession.SetTestData(result);
            int spins = session.Server.Received("slots_spin");
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => session.Server.Received("slots_spin") > spins && RotationController.Instance.Status == SpinState.STATUS_IDLE));
        }

        /// <summary>From a spin that won free spins: clicks the panel's button with free as the free spins' result
        /// and waits for the free round; answers the spins sent so far.</summary>
        public static int StartFreeSpins(GameSession session, string free = null, string button = "start")
        {
            session.WaitForButton(button);
            GameSession.SetTestData(free);
            int spins = session.Server.Received("slots_spin");
            session.Click(button);
            Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
            return spins;
        }
    }
}
