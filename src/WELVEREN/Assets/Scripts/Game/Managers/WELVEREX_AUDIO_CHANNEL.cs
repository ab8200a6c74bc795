// Each channel has its mixer group in Engine.Settings.AudioSettings (see BrisatecExtensions.GetAudioGroup).
public enum WELVEREX_AUDIO_CHANNEL
{
    ENVIRONMENTAL,
    MUSIC_BACKGROUND,
    MUSIC_FOREGROUND,
    SOUNDFX
}
