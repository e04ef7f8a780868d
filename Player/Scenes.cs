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

        /// <summary>
        /// What every scene holds beside its root: the touch trail (MyTouch, internal to the game's
        /// assembly, so found by name) and the particle manager, whose first one stays across scenes.
        /// </summary>
        static void Register(string scene, System.Func<GameObject> build)
        {
            Host.RegisterScene(scene, () =>
            {
                build().AddComponent(typeof(ParticleManager).Assembly.GetType("MyTouch"));
                Host.CreatePlaceholder("ParticleManager").AddComponent<ParticleManager>();
            });
        }

        /// <summary>Points the engine stand-in at the project's folders and registers the scenes.</summary>
        public static void Setup(string projectRoot, string dataPath)
        {
            Host.ResourcesPath = Path.Combine(projectRoot, "Resources");
            Host.StreamingAssetsPath = Path.Combine(projectRoot, "Bundles");
            Host.DataPath = dataPath;
            Register("start", () =>
            {
                var root = Host.CreatePlaceholder("GameManager");
                root.AddComponent<GameManager>();
                root.AddComponent<MessageQueue>();
                return root;
            });
            Register("Loading_game", () => Host.CreatePlaceholder("LoadingGame").AddComponent<LoadingGame>().gameObject);
            Register("lobby", () => UnderCanvas("Lobby").AddComponent<LobbySceneManager>().gameObject);
            Register("Loading_theme", () => UnderCanvas("EnterThemeLoading").AddComponent<EnterThemeLoading>().gameObject);
            Register("Theme", () => UnderCanvas("Theme").AddComponent<ThemeSceneManager>().gameObject);
            Register("Loading_lobby", () => Host.CreatePlaceholder("ExitThemeLoading").AddComponent<ExitThemeLoading>().gameObject);
        }
    }
}
