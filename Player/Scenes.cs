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
        /// The lobby's and the theme's root sits on the scene's "Canvas" beside the "TopView"
        /// overlay, which the code finds by those names.
        /// </summary>
        static GameObject UnderCanvas(string name)
        {
            var canvas = Host.CreatePlaceholder("Canvas");
            var root = Host.CreatePlaceholder(name);
            root.transform.SetParent(canvas.transform, false);
            Host.CreatePlaceholder("TopView").transform.SetParent(canvas.transform, false);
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
            Host.RegisterScene("Loading_theme", () => Host.CreatePlaceholder("EnterThemeLoading").AddComponent<EnterThemeLoading>());
            Host.RegisterScene("Theme", () => UnderCanvas("Theme").AddComponent<ThemeSceneManager>());
            Host.RegisterScene("Loading_lobby", () => Host.CreatePlaceholder("ExitThemeLoading").AddComponent<ExitThemeLoading>());
        }
    }
}
