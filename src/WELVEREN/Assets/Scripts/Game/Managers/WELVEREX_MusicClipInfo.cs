public class WELVEREX_MusicClipInfo
{
    public MUSIC_CLIP musicClip;
    public float volume;

    public WELVEREX_MusicClipInfo(MUSIC_CLIP musicClip, float volume)
    {
        this.musicClip = musicClip;
        this.volume = volume;
    }
}
