namespace Brisatec.UI
{
    public enum GameMenuState
    {
        None,
        Inventory,
        Task,
        Escape
    }
}
