namespace Brisatec.Framework
{
    public static class MessageType
    {
        public const int ITEM_SELECTED = 20;
        public const int ITEM_REJECTED = 30;
        public const int ITEM_ACCEPTED = 40;
        public const int ITEM_RESETED = 50;
    }
}
