namespace Brisatec.Settings
{
    public enum HotkeyType
    {
        CameraRotation,
        EscapeMenu,
        FastForward,
        InventoryMenu,
        SkipDialogue,
        TaskMenu
    }
}
