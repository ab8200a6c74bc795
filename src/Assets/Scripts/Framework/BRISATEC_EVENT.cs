public static class BRISATEC_EVENT
{
    public const int IAP_PURCHASED = 700;
}
