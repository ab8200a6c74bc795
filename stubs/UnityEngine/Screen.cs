// Stand-in for Unity's UnityEngine.Screen and UnityEngine.SleepTimeout (there is no display here): the size of a
// screen the stand-in pretends to have, 1920x1080 at 96 dpi unless the stand-in sets another with SetResolution.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static float dpi { get; private set; } = 96f;

        // Nothing sleeps here; the value is only kept.
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        // For the stand-in's own code (StandIn): the resolution (and dpi) the game sees from the next read on.
        internal static void SetResolution(int width, int height, float dpi = 96f)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
