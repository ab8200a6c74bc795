/*
 * Maps the name Unity reports for the first joystick to a GamepadType: no joysticks, an empty
 * first name, or any name but the one Xbox One string all give None.
 */
namespace Brisatec.Inputs {
    using UnityEngine;
    
    public class GamepadDetector {

        public GamepadType Detect() {
            string[] controllers = UnityEngine.Input.GetJoystickNames();
            if (controllers.Length == 0)
                return GamepadType.None;

            if (controllers[0] == string.Empty)
                return GamepadType.None;

            if (controllers[0] == "Controller (Xbox One For Windows)")
                return GamepadType.XboxOneWindow;

            return GamepadType.None;
        }
    }
}
