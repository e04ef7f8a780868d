// The start: Unity is the host that loads the game and no registry serves it, so this program
// does its part: it points the engine stand-in at Resources/, Bundles/ and a data folder,
// registers each scene by name with the root objects the scene files would hold, loads "start"
// and runs frames in real time. Commands on standard input let a person play:
//   click NAME   invokes the button (or toggle) on the active object of that name or path
//   wait SECONDS lets the game run
//   type NAME TEXT  types TEXT into the input field of that name (the test backdoor's test data)
//   key NAME     presses the key (KeyCode NAME, e.g. Escape, Android's back key) for the next frame
//   tree         prints the active hierarchy with its texts
//   quit
// UNITY_PLATFORM=Android runs the game as the Android device it is built for.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        const float FrameSeconds = 1f / 30f;

        public static int Main(string[] args)
        {
            string root = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
            Scenes.Setup(root, Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(root, "data"));
            Host.RealTime = true;
            if (Environment.GetEnvironmentVariable("UNITY_PLATFORM") == "Android") Host.Platform = RuntimePlatform.Android;
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) commands.Add(line);
            }) { IsBackground = true }.Start();

            UnityEngine.SceneManagement.SceneManager.LoadScene("start");
            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!Host.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                Host.Frame((float)(now - last));
                last = now;
                string command;
                while (now >= waitUntil && commands.TryTake(out command))
                {
                    double wait = Run(command.Trim());
                    if (wait > 0) { waitUntil = now + wait; break; }
                }
                Thread.Sleep(Math.Max(0, (int)((now + FrameSeconds - clock.Elapsed.TotalSeconds) * 1000)));
            }
            return 0;
        }

        /// <summary>Runs a command; a wait returns its seconds.</summary>
        static double Run(string command)
        {
            if (command.Length == 0) return 0;
            Console.WriteLine("> " + command);
            string[] parts = command.Split(new[] { ' ' }, 2);
            switch (parts[0])
            {
                case "wait":
                    return double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                case "click":
                    Console.WriteLine(Click(parts.Length > 1 ? parts[1] : ""));
                    return 0;
                case "type":
                    string[] input = parts.Length > 1 ? parts[1].Split(new[] { ' ' }, 2) : new string[0];
                    Console.WriteLine(Type(input.Length > 0 ? input[0] : "", input.Length > 1 ? input[1] : ""));
                    return 0;
                case "key":
                    Console.WriteLine(Key(parts.Length > 1 ? parts[1] : ""));
                    return 0;
                case "tree":
                    Console.Write(Tree());
                    return 0;
                case "quit":
                    Application.Quit();
                    return 0;
                default:
                    Console.WriteLine("commands: click NAME, type NAME TEXT, key NAME, wait SECONDS, tree, quit");
                    return 0;
            }
        }

        /// <summary>Clicks the button or toggle on the active object of that name or path.</summary>
        public static string Click(string name)
        {
            var target = Host.Roots().SelectMany(Active).FirstOrDefault(t => t.name == name || PathOf(t).EndsWith("/" + name));
            if (target == null) return "no active object " + name;
            var click = target.GetComponents<Component>().OfType<IPointerClickHandler>().FirstOrDefault();
            if (click == null) return name + " has no button";
            try
            {
                click.OnPointerClick(new PointerEventData(EventSystem.current));
            }
            catch (Exception e)
            {
                // The event system logs what a handler throws, and the game goes on.
                UnityEngine.Debug.LogException(e);
            }
            return "clicked " + PathOf(target);
        }

        /// <summary>Types text into the input field on the active object of that name or path, as a person ends an edit.</summary>
        public static string Type(string name, string text)
        {
            var target = Host.Roots().SelectMany(Active).FirstOrDefault(t => t.name == name || PathOf(t).EndsWith("/" + name));
            var field = target == null ? null : target.GetComponents<InputField>().FirstOrDefault();
            if (field == null) return "no active input field " + name;
            field.text = text;
            field.onEndEdit.Invoke(text);
            return "typed into " + PathOf(target);
        }

        /// <summary>Presses the key of that KeyCode name for the next frame.</summary>
        public static string Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, out key)) return "no key " + name;
            Host.PressKey(key);
            return "pressed " + key;
        }

        static System.Collections.Generic.IEnumerable<Transform> Active(GameObject root)
        {
            return root.activeInHierarchy ? root.GetComponentsInChildren<Transform>() : Enumerable.Empty<Transform>();
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>The active objects, indented, with their scripts and texts.</summary>
        public static string Tree()
        {
            var text = new StringBuilder("scene " + Host.ActiveSceneName + "\n");
            foreach (var r in Host.Roots()) Describe(r.transform, 0, text);
            return text.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder text)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var scripts = t.GetComponents<MonoBehaviour>().Select(c => c.GetType().Name).ToList();
            var label = t.GetComponents<Text>().FirstOrDefault();
            text.Append(new string(' ', depth * 2)).Append(t.name);
            if (scripts.Count > 0) text.Append(" [").Append(string.Join(", ", scripts)).Append(']');
            if (label != null && label.text.Length > 0) text.Append(" \"").Append(label.text).Append('"');
            text.Append('\n');
            foreach (Transform child in t) Describe(child, depth + 1, text);
        }
    }
}
