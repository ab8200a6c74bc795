public static class ENGINE_EVENTS
{
    public const int INSTANTIATE_GAME_OBJECTS = 200;
    public const int SHOW_PURCHASE_PANEL = 710;
}
