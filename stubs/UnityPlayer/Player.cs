// A stand-in for the Unity player, the program's start on this machine. It does the player's part
// and no more: registers the boot scene "Login", loads it, runs frames, and reads typed input lines.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Player
    {
        public const float FrameSeconds = 1f / 30f;

        // The boot scene as the client's project holds it: GameMain with an AudioSource, and a child UICamera.
        // android: run as the Android build (the platform it reports, the Java SDKs' stand-ins, a config whose isPc is off).
        public static void Boot(bool android = false)
        {
            Resources.root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
            if (android) AndroidSdk.Java.Register();
            else AndroidJavaClass.UnregisterAll();
            SceneManager.RegisterScene("Login", () =>
            {
                GameObject main = new GameObject("GameMain");
                main.AddComponent<AudioSource>();
                GameObject camera = new GameObject("UICamera");
                camera.AddComponent<Camera>();
                camera.transform.SetParent(main.transform);
                main.AddComponent<Game.GameMain>();
                // The objects the native SDKs send their answers to (UnitySendMessage), by these names.
                Child(main, "SDKCallBack").AddComponent<Game.Platform.SDKCallBack>();
                Child(main, "ChatCallback").AddComponent<Game.Platform.ChatCallback>();
                Child(main, "VideoCallback").AddComponent(typeof(Game.GameMain).Assembly.GetType("Game.Platform.VideoCallback"));
                Child(main, "NotifiSDK").AddComponent<NotifiSDKBehaviour>();
            });
            // The client's other scenes hold only art, which is not built here: they load empty.
            foreach (string scene in new[] { "Switch", "MainScene", "BattleScene" })
                SceneManager.RegisterScene(scene, () => { });
            SceneManager.LoadScene("Login");
            EngineHost.Tick(FrameSeconds);
            if (android) Game.GameConfig.singleton.config.isPc = false;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        // One typed line: `<object name> <method> [argument]`, `type <object name> <text>`, `dump`, `quit`; a name `name#n` is the n-th of that name.
        // Returns false when the program should end.
        public static bool Command(string line, TextWriter output)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            if (parts[0] == "quit") return false;
            if (parts[0] == "dump")
            {
                output.Write(Dump());
                return true;
            }
            if (parts.Length < 2)
            {
                output.WriteLine("usage: <object name> <method> [argument] | type <object name> <text> | dump | quit");
                return true;
            }
            if (parts[0] == "type")
            {
                GameObject field = GameObject.Find(parts[1]);
                InputField input = field != null ? field.GetComponent<InputField>() : null;
                if (input == null) output.WriteLine("no input field " + parts[1]);
                else input.text = parts.Length > 2 ? parts[2] : "";
                return true;
            }
            GameObject target = GameObject.Find(parts[0]);
            if (target == null) output.WriteLine("no object " + parts[0]);
            else target.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
            return true;
        }

        // The screen: every active object that shows something, indented by depth, with its texts.
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in EngineHost.Roots())
                if (root.activeInHierarchy) Dump(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            StringBuilder line = new StringBuilder();
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is Transform) continue;
                line.Append(' ').Append(c.GetType().Name);
                if (c is Text) line.Append(" \"").Append(((Text)c).text).Append('"');
                if (c is InputField) line.Append(" [").Append(((InputField)c).text).Append(']');
            }
            sb.Append(' ', depth * 2).Append(t.name).Append(line).Append('\n');
            foreach (Transform child in t)
                if (child.gameObject.activeSelf) Dump(child, depth + 1, sb);
        }

        public static int Main(string[] args)
        {
            Boot(Array.IndexOf(args, "android") >= 0);
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string l;
                while ((l = Console.ReadLine()) != null) lines.Add(l);
                lines.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();
            bool run = true;
            while (run && !EngineHost.quitRequested)
            {
                string l;
                while (run && lines.TryTake(out l)) run = Command(l, Console.Out);
                EngineHost.Tick(FrameSeconds);
                Thread.Sleep((int)(FrameSeconds * 1000));
            }
            EngineHost.Quit();
            return 0;
        }
    }
}
