// Stand-in for the Unity engine (UnityEngine): Input. The host holds keys and moves the mouse;
// named buttons and axes come from the game's input settings, a data file of lines
// "name key [key...]" (a button) or "name axis negativeKey positiveKey".
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static readonly Queue<char> typed = new Queue<char>();
        static List<KeyCode> pressedThisFrame = new List<KeyCode>();
        static Dictionary<string, KeyCode[]> buttons;
        static Vector3 mouse, lastMouse, mouseDelta;

        /// <summary>The input settings file; the host and the tests point it at the game's.</summary>
        public static string settingsFile = Path.Combine(AppContext.BaseDirectory, "InputSettings.txt");

        static Dictionary<string, KeyCode[]> Buttons
        {
            get
            {
                if (buttons != null) return buttons;
                buttons = new Dictionary<string, KeyCode[]>();
                foreach (string raw in File.ReadAllLines(settingsFile))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    List<KeyCode> keys = new List<KeyCode>();
                    for (int i = 1; i < parts.Length; i++)
                        if (parts[i] != "axis") keys.Add(ParseKey(parts[i]));
                    buttons[parts[0]] = keys.ToArray();
                }
                return buttons;
            }
        }

        public static KeyCode ParseKey(string name)
        {
            if (name.Length == 1 && char.IsLetter(name[0])) name = name.ToUpperInvariant();
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        /// <summary>Host side: the keys of a button, or the key itself.</summary>
        public static KeyCode[] KeysOf(string name)
        {
            KeyCode[] keys;
            if (Buttons.TryGetValue(name, out keys)) return keys;
            return new[] { ParseKey(name) };
        }
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetMouse(float x, float y) { mouse = new Vector3(x, y, 0); }
        public static void Type(string text) { foreach (char c in text) typed.Enqueue(c); }
        public static bool typing { get { return typed.Count > 0; } }
        public static void ReleaseAll() { held.Clear(); }

        internal static void NextFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            pressedThisFrame = new List<KeyCode>();
            foreach (KeyCode k in now) if (!before.Contains(k)) pressedThisFrame.Add(k);
            mouseDelta = mouse - lastMouse;
            lastMouse = mouse;
            if (GetMouseButtonDown(0)) GUI.focusPoint = new Vector2(mouse.x, Screen.height - mouse.y);
        }

        /// <summary>The GUI events of this frame: Layout, one KeyDown per key pressed or character
        /// typed, then Repaint.</summary>
        internal static List<Event> GuiEvents()
        {
            List<Event> list = new List<Event> { new Event(EventType.Layout) };
            foreach (KeyCode k in pressedThisFrame)
                if (k < KeyCode.Mouse0)
                    list.Add(new Event(EventType.KeyDown) { keyCode = k, character = k == KeyCode.Return ? '\n' : k == KeyCode.Backspace ? '\b' : '\0' });
            if (typed.Count > 0) list.Add(new Event(EventType.KeyDown) { character = typed.Dequeue() });
            list.Add(new Event(EventType.Repaint));
            foreach (Event e in list) e.mousePosition = new Vector2(mouse.x, Screen.height - mouse.y);
            return list;
        }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool anyKey { get { return now.Count > 0; } }
        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
        /// <summary>
        /// Key names here are parsed only as KeyCode enum names (case ignored, a single letter
        /// upper-cased), so Unity's spaced names such as "left shift" throw in this stub instead of
        /// being recognised.
        /// </summary>
        public static bool GetKey(string name) { return GetKey(ParseKey(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(ParseKey(name)); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }

        static KeyCode[] Button(string name)
        {
            KeyCode[] keys;
            if (name == null || !Buttons.TryGetValue(name, out keys))
                throw new ArgumentException("Input Button " + name + " is not setup.");
            return keys;
        }
        public static bool GetButton(string name) { return Array.Exists(Button(name), GetKey); }
        public static bool GetButtonDown(string name) { return Array.Exists(Button(name), GetKeyDown); }
        public static bool GetButtonUp(string name) { return Array.Exists(Button(name), GetKeyUp); }

        /// <summary>Mouse axes follow the mouse; a settings axis is -1, 0 or 1 from its two keys.</summary>
        public static float GetAxis(string name)
        {
            if (name == "Mouse X") return mouseDelta.x * 0.1f;
            if (name == "Mouse Y") return mouseDelta.y * 0.1f;
            // The scroll wheel axis is always 0 in this stub, whereas Unity reports how far the
            // wheel moved.
            if (name == "Mouse ScrollWheel") return 0f;
            KeyCode[] keys = Button(name);
            // A settings axis jumps straight to -1, 0 or 1 with no smoothing, unlike Unity's
            // GetAxis, which eases toward the target; so GetAxisRaw gives the same value here.
            // With both keys held, the result is 1 - 1 = 0.
            return (keys.Length > 1 && GetKey(keys[1]) ? 1f : 0f) - (GetKey(keys[0]) ? 1f : 0f);
        }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
    }
}
