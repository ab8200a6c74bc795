namespace Brisatec.Inputs
{
    public enum RotationEnabler
    {
        None,
        Keyboard,
        Mouse
    }
}
