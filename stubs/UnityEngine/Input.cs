// Stand-in for UnityEngine.Input and KeyCode: a keyboard, mouse and pad whose state the host sets through StandIn.Engine; key-down and key-up last the one frame after a change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity's numeric values; the scripts store pad buttons as 330 to 353.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote, Hash, Dollar, Percent, Ampersand, Quote, LeftParen, RightParen, Asterisk, Plus, Comma,
        Minus, Period, Slash,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon, Less, Equals, Greater, Question, At,
        LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe, RightCurlyBracket, Tilde, Delete,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand, LeftCommand, LeftWindows, RightWindows, AltGr,
        Help = 315, Print, SysReq, Break, Menu,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3,
    }

    public static class Input
    {
        internal static readonly HashSet<int> s_Held = new HashSet<int>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static string[] s_Joysticks = new string[0];
        internal static Vector3 s_MousePosition;
        static HashSet<int> s_Cur = new HashSet<int>();
        static HashSet<int> s_Prev = new HashSet<int>();

        internal static void BeginFrame()
        {
            s_Prev = s_Cur;
            s_Cur = new HashSet<int>(s_Held);
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Axes.Clear();
            s_Joysticks = new string[0];
            s_MousePosition = Vector3.zero;
            s_Cur = new HashSet<int>();
            s_Prev = new HashSet<int>();
        }

        // Unity's key names: "a", "space", "left shift", "up", "joystick button 3".
        internal static int Code(string name)
        {
            // Names outside the switch must match a KeyCode member name, ignoring case. Unity
            // names that contain a space, such as "right shift" or "left ctrl", therefore throw an
            // ArgumentException here, although Unity accepts them.
            name = name.Trim().ToLowerInvariant();
            if (name.StartsWith("joystick button ")) return 330 + int.Parse(name.Substring(16));
            if (name.StartsWith("mouse ")) return 323 + int.Parse(name.Substring(6));
            switch (name)
            {
                case "space": return 32;
                case "return": case "enter": return 13;
                case "escape": return 27;
                case "left shift": return 304;
                case "up": return 273;
                case "down": return 274;
                case "right": return 275;
                case "left": return 276;
            }
            if (name.Length == 1) return name[0];
            if (Enum.TryParse<KeyCode>(name, true, out var code)) return (int)code;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) => s_Cur.Contains((int)key);
        public static bool GetKeyDown(KeyCode key) => s_Cur.Contains((int)key) && !s_Prev.Contains((int)key);
        public static bool GetKeyUp(KeyCode key) => !s_Cur.Contains((int)key) && s_Prev.Contains((int)key);
        public static bool GetKeyDown(string name) => GetKeyDown((KeyCode)Code(name));
        public static bool GetKey(string name) => GetKey((KeyCode)Code(name));
        public static bool GetKeyUp(string name) => GetKeyUp((KeyCode)Code(name));

        public static bool GetMouseButton(int button) => GetKey((KeyCode)(323 + button));
        public static bool GetMouseButtonUp(int button) => GetKeyUp((KeyCode)(323 + button));
        public static bool GetMouseButtonDown(int button) => GetKeyDown((KeyCode)(323 + button));

        // Unity's default buttons: Jump is space, Submit is return or pad button 0.
        public static bool GetButtonDown(string buttonName) =>
            buttonName == "Jump" ? GetKeyDown(KeyCode.Space) : buttonName == "Submit" && (GetKeyDown(KeyCode.Return) || GetKeyDown(KeyCode.JoystickButton0));
        public static Vector3 mousePosition => s_MousePosition;
        public static string[] GetJoystickNames() => (string[])s_Joysticks.Clone();

        public static bool anyKeyDown
        {
            get
            {
                foreach (var k in s_Cur)
                    if (!s_Prev.Contains(k)) return true;
                return false;
            }
        }

        /// <summary>
        /// An axis name other than Horizontal or Vertical that the host has not set gives 0 here.
        /// Unity instead throws an ArgumentException for an axis that is not set up in its Input
        /// Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            s_Axes.TryGetValue(axisName, out var v);
            if (axisName == "Horizontal") v += Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
            else if (axisName == "Vertical") v += Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
            else return v;
            return Mathf.Clamp(v, -1f, 1f);
        }

        // No smoothing here, so the raw value is the same.
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        static float Keys(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;
    }
}
