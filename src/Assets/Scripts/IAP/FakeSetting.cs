namespace Brisatec.IAP
{
    // Decoy PlayerPrefs keys: SettingsValidationManager stores one value under each name.
    // The number of names is the number of digits of the validation key (1 to 9).
    public enum FakeSetting
    {
        Brightness,
        TextSpeed,
        Vibration,
        CameraSensitivity,
        SubtitleSize,
        AutoSave
    }
}
