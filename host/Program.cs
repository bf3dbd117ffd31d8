// The start: stands in for the Unity player and for the web page that embeds it. It builds each
// scene's objects in code (Scenes*.cs), runs frames of 1/30 s, plays the page's part, and reads
// commands from standard input:
//   wait SECONDS | click X Y | key NAME [NAME...] SECONDS | type TEXT | page TEXT | screen
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Player
    {
        /// <summary>Where the lines go; the tests read them.</summary>
        public static Action<string> print = Console.WriteLine;
        static readonly Queue<string> pageCalls = new Queue<string>();

        public static void Main()
        {
            Boot();
            string line;
            while ((line = Console.ReadLine()) != null) Execute(line);
        }

        /// <summary>Starts the player at the first scene, "loading".</summary>
        public static void Boot()
        {
            Engine.Reset();
            Engine.frameTime = 1f / 30f;
            Engine.scenes = Scenes.names;
            Engine.sceneLoader = (name, index) =>
            {
                print("scene: " + name);
                Scenes.Build(name);
            };
            Engine.externalCall = Page;
            Engine.log = m => { if (!m.StartsWith("log: ")) print(m); };
            WWW.onRequest = r => print("web: " + r);
            Input.settingsFile = System.IO.Path.Combine(AppContext.BaseDirectory, "InputSettings.txt");
            Application.platform = RuntimePlatform.WindowsWebPlayer;
            Screen.SetResolution(900, 500, false);
            Assets.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "assets.txt"));
            Application.LoadLevel(0);
            Frame();
        }

        /// <summary>The page: it prints each call, and starts the game once loading completes.</summary>
        static void Page(string function, object[] args)
        {
            print("page: " + function + "(" + string.Join(", ", args) + ")");
            if (function == "callCompleted") pageCalls.Enqueue("startgame()");
        }

        static void Frame()
        {
            while (pageCalls.Count > 0)
            {
                string call = pageCalls.Dequeue();
                GameObject target = GameObject.Find("ExternalInterface");
                if (target != null) target.SendMessage("OnExternalEvent", call);
            }
            Engine.Frame();
        }

        static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Engine.frameTime) Frame();
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Execute(string line)
        {
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            switch (w[0])
            {
                case "wait":
                    Run(Number(w[1]));
                    break;
                case "click":
                    Input.SetMouse(Number(w[1]), Screen.height - Number(w[2]));
                    Run(0.1f);
                    Input.SetKey(KeyCode.Mouse0, true);
                    Run(0.1f);
                    Input.SetKey(KeyCode.Mouse0, false);
                    Run(0.1f);
                    break;
                case "key":
                    List<KeyCode> keys = new List<KeyCode>();
                    for (int i = 1; i < w.Length - 1; i++) keys.Add(Input.KeysOf(w[i])[0]);
                    foreach (KeyCode k in keys) Input.SetKey(k, true);
                    Run(Number(w[w.Length - 1]));
                    foreach (KeyCode k in keys) Input.SetKey(k, false);
                    Frame();
                    break;
                case "type":
                    Input.Type(line.Trim().Substring(4).TrimStart());
                    while (Input.typing) Frame();
                    Frame();
                    break;
                case "page":
                    pageCalls.Enqueue(line.Trim().Substring(4).TrimStart());
                    Frame();
                    break;
                case "screen":
                    print("screen:");
                    foreach (Drawn d in GUI.drawn)
                        if (d.alpha > 0.01f && d.what != "") print("  " + d);
                    // The race seen from above: where each car is and which way it faces.
                    foreach (Car car in UnityEngine.Object.FindObjectsOfType(typeof(Car)))
                        print(string.Format(CultureInfo.InvariantCulture, "  car {0} at {1:F1},{2:F1} facing {3:F0} degrees",
                            car.CarID, car.transform.position.x, car.transform.position.z, car.childCar.eulerAngles.y));
                    // The items fired or dropped on the track.
                    foreach (Collider item in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
                        if (item.tag == "plasma" || item.tag == "water" || item.tag == "falseTire")
                            print(string.Format(CultureInfo.InvariantCulture, "  {0} at {1:F1},{2:F1}", item.tag, item.transform.position.x, item.transform.position.z));
                    // The 3D HUD of each speedometer on: each shown part with its texture; a needle
                    // with its angle.
                    foreach (Speedometer hud in UnityEngine.Object.FindObjectsOfType(typeof(Speedometer)))
                        if (hud.enabled)
                        foreach (Renderer r in hud.GetComponentsInChildren<Renderer>())
                            if (r.enabled && r.gameObject.active && r.name.StartsWith("needle"))
                                print(string.Format(CultureInfo.InvariantCulture, "  hud {0} at {1:F0} degrees", r.name, Mathf.DeltaAngle(0, r.transform.localEulerAngles.z)));
                            else if (r.enabled && r.gameObject.active && r.material.mainTexture != null)
                                print("  hud " + r.name + " " + r.material.mainTexture.name);
                    // What is heard: each playing sound, and the listener's volume when muted.
                    foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
                        if (a.isPlaying && a.enabled) print(string.Format(CultureInfo.InvariantCulture, "  sound {0} volume {1:F2}", a.clip.name, a.volume));
                    if (AudioListener.volume <= 0f) print("  sound muted");
                    break;
                default:
                    print("unknown command: " + line);
                    break;
            }
        }
    }
}
