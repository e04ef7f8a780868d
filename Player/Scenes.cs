// The scenes of the game, as the Unity player would load them: the scene files are not written,
// so each scene is its root object (a placeholder that holds what the code asks of it) with the
// MonoBehaviour that the code shows is the scene's root.
using System.IO;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
    public static class Scenes
    {
        /// <summary>
        /// The lobby's and the theme's root sits on the scene's "Canvas", under "RootCanvas" beside
        /// the "TopView" overlay; the code finds these by name.
        /// </summary>
        static GameObject UnderCanvas(string name)
        {
            var rootCanvas = Host.CreatePlaceholder("RootCanvas");
            var canvas = Host.CreatePlaceholder("Canvas");
            canvas.transform.SetParent(rootCanvas.transform, false);
            Host.CreatePlaceholder("TopView").transform.SetParent(rootCanvas.transform, false);
            var root = Host.CreatePlaceholder(name);
            root.transform.SetParent(canvas.transform, false);
            return root;
        }

        /// <summary>Points the engine stand-in at the project's folders and registers the scenes.</summary>
        public static void Setup(string projectRoot, string dataPath)
        {
            Host.ResourcesPath = Path.Combine(projectRoot, "Resources");
            Host.StreamingAssetsPath = Path.Combine(projectRoot, "Bundles");
            Host.DataPath = dataPath;
            Host.RegisterScene("start", () =>
            {
                var root = Host.CreatePlaceholder("GameManager");
                root.AddComponent<GameManager>();
                root.AddComponent<MessageQueue>();
            });
            Host.RegisterScene("Loading_game", () => Host.CreatePlaceholder("LoadingGame").AddComponent<LoadingGame>());
            Host.RegisterScene("lobby", () => UnderCanvas("Lobby").AddComponent<LobbySceneManager>());
            Host.RegisterScene("Loading_theme", () => UnderCanvas("EnterThemeLoading").AddComponent<EnterThemeLoading>());
            Host.RegisterScene("Theme", () => UnderCanvas("Theme").AddComponent<ThemeSceneManager>());
            Host.RegisterScene("Loading_lobby", () => Host.CreatePlaceholder("ExitThemeLoading").AddComponent<ExitThemeLoading>());
        }
    }
}
