namespace Brisatec.Inputs {

    public enum GamepadType {
        None,
        XboxOneWindow
    }
}
