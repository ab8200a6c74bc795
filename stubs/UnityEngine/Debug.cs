// Stand-in for Unity's UnityEngine.Debug: messages go to the console (warnings and errors to the standard error
// stream, marked as such); the Draw* calls draw in Unity's scene view only, so here they do nothing.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Text(message));

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + Text(message));

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
