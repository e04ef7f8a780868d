extern alias server;
using System;
using System.IO;
using System.Text.Json.Nodes;
using EvviRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Tests
{
    /// <summary>
    /// The game server stand-in and the game in one process, as the README's two commands start them:
    /// the server on free ports, Resources/game.json pointing at them, the Player's scenes.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly server::GameServer.Server Server;
        readonly string dir = Path.Combine(Path.GetTempPath(), "slots-session-" + Guid.NewGuid().ToString("N"));

        /// <summary>change edits a copy of the server's data file before it starts.</summary>
        public GameSession(Action<JsonNode> change = null)
        {
            string data = server::GameServer.Server.DefaultDataFile;
            if (change != null)
            {
                Directory.CreateDirectory(dir);
                var json = JsonNode.Parse(File.ReadAllText(data));
                change(json);
                data = Path.Combine(dir, "data.json");
                File.WriteAllText(data, json.ToJsonString());
            }
            Server = new server::GameServer.Server(data, Path.Combine(Root, "Bundles"));
            Server.Log = line => { };
            Server.Start(0, 0);
            string resources = Path.Combine(dir, "Resources");
            Directory.CreateDirectory(resources);
            string config = File.ReadAllText(Path.Combine(Root, "Resources", "game.json"))
                .Replace("7001", Server.TcpPort.ToString()).Replace("7002", Server.HttpPort.ToString());
            File.WriteAllText(Path.Combine(resources, "game.json"), config);
            Host.Reset();
            // A new process: no test data, no bundle loaders of an earlier session.
            SetTestData(null);
            TalviVan.ResourcesLoader.ClearAllAssetBundleLoader();
            Player.Scenes.Setup(Root, Path.Combine(dir, "data"));
            Host.ResourcesPath = resources;
        }

        /// <summary>The device id the game registers with.</summary>
        public string DeviceId { get { return SystemInfo.deviceUniqueIdentifier; } }

        public void Start()
        {
            SceneManager.LoadScene("start");
            Host.Frame(Host.FrameStep);
        }

        /// <summary>Starts the game and plays as a guest (or as the bound Facebook user) up to the lobby.</summary>
        public void EnterLobby()
        {
            Start();
            WaitForLobby();
        }

        /// <summary>Plays as a guest past the first-load Facebook panel, if it shows, up to the lobby.</summary>
        public void WaitForLobby()
        {
            Xunit.Assert.True(RunUntil(() => GameObject.Find("playGameBtn") != null || Host.ActiveSceneName == "lobby"));
            if (Host.ActiveSceneName != "lobby") Click("playGameBtn");
            Xunit.Assert.True(RunUntil(() => Host.ActiveSceneName == "lobby" && GameObject.Find("chips_text") != null
                && GameObject.Find("chips_text").GetComponent<UnityEngine.UI.Text>().text != "0"));
        }

        /// <summary>From the lobby: clicks the theme's icon, which downloads the theme the first time,
        /// again to enter it, and waits for the theme's reels.</summary>
        public void EnterTheme(string theme)
        {
            bool downloaded = ThemeByName(theme).IsResourceReady();
            Click(theme);
            if (!downloaded)
            {
                Xunit.Assert.True(RunUntil(() => ThemeByName(theme).IsResourceReady() && GameObject.Find(theme).GetComponent<UnityEngine.UI.Button>().enabled));
                Click(theme);
            }
            Xunit.Assert.True(RunUntil(() => Host.ActiveSceneName == "Theme" && TalviVan.UILogicController.Instance != null
                && TalviVan.BottomBarUIController.Instance != null && TalviVan.RotationController.Instance != null
                && TalviVan.RotationController.Instance.Status == TalviVan.SpinState.STATUS_IDLE, 30));
            Host.RunFrames(3);
        }

        static EvleRio.Theme ThemeByName(string theme) { return EvleRio.ThemeManager.GetInstance().GetThemeByName(theme); }

        /// <summary>The next spins carry this result as their test_data, as the test backdoor sends it.</summary>
        public static void SetTestData(string json)
        {
            EvleRio.GameConfig.SetTestData(json == null ? null : LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>Clicks as a person would, a few frames after the button showed up (its Start has run).</summary>
        public void Click(string name)
        {
            Host.RunFrames(3);
            Xunit.Assert.StartsWith("clicked", Player.Program.Click(name));
        }

        /// <summary>Waits for a pop-up's button and for its intro, which holds the button until its last step.</summary>
        public void WaitForButton(string name, double seconds = 20)
        {
            Xunit.Assert.True(RunUntil(() => GameObject.Find(name) != null, seconds));
            Host.RunFrames(2);
            Xunit.Assert.True(RunUntil(() => GameObject.Find(name).GetComponent<UnityEngine.UI.Button>().interactable));
        }

        /// <summary>The lines the game logs, from any thread, while the action runs: all, or those of that type.</summary>
        public static System.Collections.Generic.List<string> Logged(Action during, LogType? type = null)
        {
            var lines = new System.Collections.Generic.List<string>();
            Application.LogCallback log = (text, trace, t) => { if (type == null || t == type) lock (lines) lines.Add(text); };
            Application.logMessageReceivedThreaded += log;
            try { during(); } finally { Application.logMessageReceivedThreaded -= log; }
            return lines;
        }

        public bool RunUntil(Func<bool> condition, double seconds = 20)
        {
            return Host.RunUntil(condition, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>Quits the game; Start or EnterLobby opens it again on the same data folder.</summary>
        public void Quit()
        {
            NetworkingManager.Exit();
            Host.Reset();
        }

        public void Dispose()
        {
            NetworkingManager.Exit();
            Server.Stop();
            Host.Reset();
            Directory.Delete(dir, true);
        }

        /// <summary>The project's root: the folder above tests/, wherever the build output lies.</summary>
        static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(source));
        }
    }
}
