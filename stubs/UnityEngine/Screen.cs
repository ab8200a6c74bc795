// Stand-in for Unity's UnityEngine.Screen and UnityEngine.SleepTimeout (there is no display here): the size of a
// screen the stand-in pretends to have, 1920x1080.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; } = 1920;

        public static int height { get; } = 1080;

        // Nothing sleeps here; the value is only kept.
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
