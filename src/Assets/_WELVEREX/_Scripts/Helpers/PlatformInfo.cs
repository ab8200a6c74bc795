public enum AppEdition
{
    Full
}

public enum AppOS
{
    Android
}

public enum AppPlatform
{
    GooglePlay
}

public enum DEVICE_GENERATION
{
    OLD
    ,NEW
}

public enum DEVICE_SCREEN_SZIE
{
    PHONE
    ,TABLET
    ,NORMAL
}
