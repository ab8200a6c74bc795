// Stand-in for Unity's legacy input (UnityEngine.Input, Touch, TouchPhase, KeyCode). There is no device: the state
// of a frame is what StandIn set for it (touches for one frame; the mouse's position and buttons as held), read the
// way Unity reports it: GetKeyDown/GetMouseButtonDown in the first frame down, *Up in the first frame up. No keyboard
// or joystick: their keys and buttons stay up. "Mouse X"/"Mouse Y" are the mouse's move since the last frame times
// 0.1 (Unity's default sensitivity); other axes are 0.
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
        Return = 13,
        Escape = 27,
        Space = 32,
        I = 105,
        L = 108,
        T = 116,
        LeftControl = 306,
        Mouse0 = 323, Mouse1
    }

    public class Input
    {
        // Set by StandIn for the coming frames.
        internal static readonly List<Touch[]> s_TouchQueue = new List<Touch[]>();
        internal static readonly HashSet<string> s_Held = new HashSet<string>();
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
                default:
                    return 0f;
            }
        }

        public static string[] GetJoystickNames() => new string[0];

        private static bool Pressed(string name) => s_Down.Contains(name) && !s_WasDown.Contains(name);

        private static bool Released(string name) => !s_Down.Contains(name) && s_WasDown.Contains(name);

        // Unity's key names, for the keys here the KeyCode's name in lower case ("escape").
        private static KeyCode KeyFromName(string name)
        {
            if (Enum.TryParse(name, true, out KeyCode key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        #endregion
    }
}
