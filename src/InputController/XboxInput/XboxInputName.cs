/*
 * Holds the Unity Input Manager axis and button names that the gamepad code passes to
 * Input.GetAxis and Input.GetButtonDown.
 */
namespace InputController.XboxOne
{
    /// <summary>
    /// The fields are mutable statics: the stick, D-pad and trigger names are copied into axis
    /// controllers when those are built, while the face, menu and bumper names are read every
    /// frame.
    /// </summary>
    public static class XboxInputName
    {
        public static string A = "Xbox A";
        public static string B = "Xbox B";
        public static string X = "Xbox X";
        public static string Y = "Xbox Y";
        public static string RightStickHorizontal = "Xbox Right Stick Horizontal";
        public static string RightStickVertical = "Xbox Right Stick Vertical";
        public static string LeftStickHorizontal = "Xbox Left Stick Horizontal";
        public static string LeftStickVertical = "Xbox Left Stick Vertical";
        public static string LeftTrigger = "Xbox Left Trigger";
        public static string RightTrigger = "Xbox Right Trigger";
        public static string DpadHorizontal = "Xbox Dpad Horizontal";
        public static string DpadVertical = "Xbox Dpad Vertical";
        public static string MenuLeft = "Xbox Menu Left";
        public static string MenuRight = "Xbox Menu Right";
        public static string LeftBumper = "Xbox Left Bumper";
        public static string RightBumper = "Xbox Right Bumper";
    }
}
