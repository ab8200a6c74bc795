// Stand-in for Unity's legacy input (UnityEngine.Input, Touch, TouchPhase, KeyCode). There is no device: the state
// of a frame is what StandIn set for it (touches for one frame; keys, buttons and the mouse as pressed or held),
// read the way Unity reports it: GetKeyDown/GetMouseButtonDown in the first frame down, *Up in the first frame up.
// "Mouse X"/"Mouse Y" are the mouse's move since the last frame times 0.1 (Unity's default sensitivity);
// "Horizontal"/"Vertical" follow the arrow and WASD keys; other axes are what StandIn.SetAxis set. No joystick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public class Input
    {
        // Set by StandIn for the coming frames.
        internal static readonly List<Touch[]> s_TouchQueue = new List<Touch[]>();
        internal static readonly HashSet<string> s_Held = new HashSet<string>();
        internal static readonly HashSet<string> s_Once = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_MousePosition;

        // The state of the current frame and of the one before.
        private static Touch[] s_Touches = new Touch[0];
        private static HashSet<string> s_Down = new HashSet<string>();
        private static HashSet<string> s_WasDown = new HashSet<string>();
        private static Vector3 s_FrameMouse;
        private static Vector3 s_LastMouse;

        internal static void BeginFrame()
        {
            s_Touches = s_TouchQueue.Count > 0 ? s_TouchQueue[0] : new Touch[0];
            if (s_TouchQueue.Count > 0)
            {
                s_TouchQueue.RemoveAt(0);
            }
            for (int i = 0; i < s_Touches.Length; i++)
            {
                if (s_Touches[i].deltaTime == 0f)
                {
                    s_Touches[i].deltaTime = Time.unscaledDeltaTime;
                }
            }
            s_WasDown = s_Down;
            s_Down = new HashSet<string>(s_Held);
            s_Down.UnionWith(s_Once);
            s_Once.Clear();
            s_LastMouse = s_FrameMouse;
            s_FrameMouse = s_MousePosition;
        }

        internal static void EndFrame()
        {
            s_Touches = new Touch[0];
        }

        internal static void Reset()
        {
            s_TouchQueue.Clear();
            s_Held.Clear();
            s_Once.Clear();
            s_Axes.Clear();
            s_Touches = new Touch[0];
            s_Down = new HashSet<string>();
            s_WasDown = new HashSet<string>();
            s_MousePosition = s_FrameMouse = s_LastMouse = Vector3.zero;
        }

        internal static string KeyName(KeyCode key) => "key:" + key;

        #region Touch

        public static int touchCount => s_Touches.Length;

        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static Touch GetTouch(int index) => s_Touches[index];

        #endregion

        #region Mouse

        public static Vector3 mousePosition => s_FrameMouse;

        public static bool GetMouseButton(int button) => s_Down.Contains(KeyName(KeyCode.Mouse0 + button));

        public static bool GetMouseButtonDown(int button) => Pressed(KeyName(KeyCode.Mouse0 + button));

        public static bool GetMouseButtonUp(int button) => Released(KeyName(KeyCode.Mouse0 + button));

        #endregion

        #region Keys, buttons, axes

        public static bool GetKey(KeyCode key) => s_Down.Contains(KeyName(key));

        public static bool GetKeyDown(KeyCode key) => Pressed(KeyName(key));

        public static bool GetKeyUp(KeyCode key) => Released(KeyName(key));

        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

        public static bool GetButtonDown(string buttonName) => Pressed("button:" + buttonName);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return (s_FrameMouse.x - s_LastMouse.x) * 0.1f;
                case "Mouse Y":
                    return (s_FrameMouse.y - s_LastMouse.y) * 0.1f;
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                default:
                    return s_Axes.TryGetValue(axisName, out float value) ? value : 0f;
            }
        }

        public static string[] GetJoystickNames() => new string[0];

        private static float KeyAxis(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        private static bool Pressed(string name) => s_Down.Contains(name) && !s_WasDown.Contains(name);

        private static bool Released(string name) => !s_Down.Contains(name) && s_WasDown.Contains(name);

        // Unity's key names: "escape", "space", "a", "1", "left ctrl", "up", "f1", ...
        private static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
                case "enter": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            if (Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        #endregion
    }
}
