// Stand-in for UnityEngine.Input: keys, axes, mouse, touches and acceleration are fed by the host (the engine cannot be had here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<string> heldButtons = new HashSet<string>(), downButtons = new HashSet<string>(), upButtons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static bool anyKeyDown { get { return down.Count > 0; } }

        // The host's side: press or release a key or a named button, set an axis, the touches of this frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) SetButtonState("mouse" + (key - KeyCode.Mouse0), pressed);
        }
        public static void SetButtonState(string name, bool pressed)
        {
            if (pressed && heldButtons.Add(name)) downButtons.Add(name);
            if (!pressed && heldButtons.Remove(name)) upButtons.Add(name);
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(IEnumerable<Touch> touches) { touchList = new List<Touch>(touches); }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); downButtons.Clear(); upButtons.Clear();
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                Touch t = touchList[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) touchList.RemoveAt(i);
                else { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touchList[i] = t; }
            }
        }
        internal static void ResetAll()
        {
            held.Clear(); down.Clear(); up.Clear(); heldButtons.Clear(); downButtons.Clear(); upButtons.Clear();
            axes.Clear(); touchList.Clear(); mousePosition = Vector3.zero; acceleration = new Vector3(0f, 0f, -1f);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// The string overloads read the named button states here, while Unity's GetKey(string)
        /// maps a key name such as "space" to a key.
        /// </summary>
        public static bool GetKey(string name) { return GetButton(name); }
        public static bool GetKeyDown(string name) { return GetButtonDown(name); }
        public static bool GetKeyUp(string name) { return GetButtonUp(name); }
        /// <summary>
        /// An unknown button name gives false in this stub, while Unity throws an ArgumentException
        /// for a button that is not set up.
        /// </summary>
        public static bool GetButton(string name) { return heldButtons.Contains(name); }
        public static bool GetButtonDown(string name) { return downButtons.Contains(name); }
        public static bool GetButtonUp(string name) { return upButtons.Contains(name); }
        /// <summary>
        /// An axis never set gives 0 here, where Unity throws an ArgumentException. The stored
        /// value comes back unsmoothed, unlike Unity's GetAxis, so GetAxisRaw below returns the
        /// same value.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
        public static Touch[] touches { get { return touchList.ToArray(); } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19
    }
}
