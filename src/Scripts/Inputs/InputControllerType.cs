namespace Brisatec.Inputs {

    public enum InputControllerType {
        Desktop,
        Touch,
        XboxOne
    }
}
