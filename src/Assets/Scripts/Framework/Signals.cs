public static class Signals
{
    public const int BLUR_BACKGROUND = 100;
    public const int CHANGE_INVENTORY = 300;
    public const int SHOW_CINEMATIC_MASKS = 500;
    public const int HIDE_CINEMATIC_MASKS = 501;
    public const int CLOSE_ALL_MENUS = 600;
}
