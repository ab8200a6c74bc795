// The stand-in's own additions, not Unity API: what the host and the tests drive the engine with, doing the part of
// Unity that is not code here (the player loop's clock, scene files and prefabs, devices, inspector values).
//   RunFrames / RunSeconds / RunUntil   run frames of the given frame time (see Loop for the order of a frame).
//   SetBuildList, RegisterScene         the scenes in the build (index = position) and the code that builds each
//                                       (it makes the objects and sets their inspector values; see SceneManager).
//   RegisterPrefab                      the code that builds the prefab at a Resources path (see Resources).
//   SetTouches, Tap, SetMouse           input for the coming frames (see Input).
//   SetField                            a field by name, private [SerializeField] ones too, as Unity's loading does.
//   SetPersistentDataPath               where the game's files go.
//   SetClipLength                       the length of a blank animation or audio clip.
//   OpenedUrls, QuitRequested           what Application.OpenURL and Application.Quit did.
//   Reset                               destroys everything and starts afresh (tests call it first).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool QuitRequested { get; internal set; }

        #region Frames

        public static void RunFrames(int count, float frameTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++)
            {
                Loop.Frame(frameTime);
            }
        }

        public static void RunSeconds(float seconds, float frameTime = 1f / 30f) =>
            RunFrames((int)Math.Ceiling(seconds / frameTime - 1E-4), frameTime);

        // Runs frames until the condition holds (checked before each frame) or maxSeconds (unscaled) have passed.
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float frameTime = 1f / 30f)
        {
            double end = Time.s_UnscaledTime + maxSeconds - 1E-6;
            while (!condition())
            {
                if (Time.s_UnscaledTime >= end)
                {
                    return false;
                }
                Loop.Frame(frameTime);
            }
            return true;
        }

        #endregion

        #region Scenes and prefabs

        public static void SetBuildList(params string[] sceneNames)
        {
            SceneManager.s_BuildList.Clear();
            SceneManager.s_BuildList.AddRange(sceneNames);
        }

        public static void RegisterScene(string name, Action build) => SceneManager.s_Builders[name] = build;

        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) => Resources.s_Prefabs[resourcePath.Trim('/')] = build;

        #endregion

        #region Input

        // The touches of the coming frame (one frame only).
        public static void SetTouches(params Touch[] touches)
        {
            if (Input.s_TouchQueue.Count > 0)
            {
                Input.s_TouchQueue[0] = touches;
            }
            else
            {
                Input.s_TouchQueue.Add(touches);
            }
        }

        // A finger down at the point for one frame and lifted the next (after any touches already queued).
        public static void Tap(Vector2 screenPoint)
        {
            Input.s_TouchQueue.Add(new[] { new Touch { position = screenPoint, phase = TouchPhase.Began, tapCount = 1 } });
            Input.s_TouchQueue.Add(new[] { new Touch { position = screenPoint, phase = TouchPhase.Ended, tapCount = 1 } });
        }

        // The mouse's position and buttons from the coming frame on, until set again.
        public static void SetMouse(Vector3 position, bool left = false, bool right = false, bool middle = false)
        {
            Input.s_MousePosition = position;
            bool[] buttons = { left, right, middle };
            for (int i = 0; i < 3; i++)
            {
                string name = Input.KeyName(KeyCode.Mouse0 + i);
                if (buttons[i])
                {
                    Input.s_Held.Add(name);
                }
                else
                {
                    Input.s_Held.Remove(name);
                }
            }
        }

        #endregion

        #region Values

        // Sets a field of the object by name, searched up its class chain, whatever its access; the value is converted
        // to the field's type where it can be (numbers, enums from names, arrays and lists from any sequence).
        public static void SetField(object target, string fieldName, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(target, ConvertTo(value, field.FieldType));
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().FullName, fieldName);
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            }
            if (value is IEnumerable items && !(value is string))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in items)
                {
                    list.Add(ConvertTo(item, element));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static void SetPersistentDataPath(string path)
        {
            Application.s_PersistentDataPath = path;
            PlayerPrefs.Reset();
        }

        // A clip's length, which Unity reads from the clip's file (missing art here: blank clips are 0 long).
        public static void SetClipLength(AnimationClip clip, float seconds) => clip.length = seconds;

        public static void SetClipLength(AudioClip clip, float seconds) => clip.length = seconds;

        #endregion

        // Destroys everything (scenes, DontDestroyOnLoad objects, built prefabs, coroutines, pending loads and
        // destroys) and resets time, input, PlayerPrefs in memory (read again from the file), OpenedUrls and
        // QuitRequested. Registered scenes, prefabs, the build list and persistentDataPath stay.
        public static void Reset()
        {
            Loop.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            RenderSettings.Reset();
            LightmapSettings.Reset();
            QualitySettings.Reset();
            Cursor.Reset();
            AudioListener.Reset();
            Purchasing.StandInStore.Reset();
            OpenedUrls.Clear();
            QuitRequested = false;
        }
    }
}
