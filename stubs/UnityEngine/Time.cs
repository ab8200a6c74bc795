// Stand-in for Unity's UnityEngine.Time. The clock is the stand-in's own: each frame StandIn runs advances it by
// the frame time it is given (game time scaled by timeScale, unscaled and "real" time not), so runs are repeatable.
namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static bool s_InFixedStep;
        private static float s_DeltaTime;
        private static float s_UnscaledDeltaTime;

        public static float time => (float)s_Time;

        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;

        public static float unscaledTime => (float)s_UnscaledTime;

        public static float unscaledDeltaTime => s_UnscaledDeltaTime;

        public static float realtimeSinceStartup => (float)s_UnscaledTime;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            s_UnscaledDeltaTime = frameTime;
            s_UnscaledTime += frameTime;
            s_DeltaTime = frameTime * timeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_InFixedStep = false;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
