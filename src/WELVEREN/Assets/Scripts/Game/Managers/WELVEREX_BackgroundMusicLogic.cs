// The background pieces of a chapter take turns: chapter 1 and 2 by the current level, the village pieces in the village.
public static class WELVEREX_BackgroundMusicLogic
{
    private const float BACKGROUND_MUSIC_VOLUME = 0.3f;

    private static readonly MUSIC_CLIP[] chapter1Clips = { MUSIC_CLIP.CHAPTER1_1A, MUSIC_CLIP.CHAPTER1_4AB, MUSIC_CLIP.CHAPTER1_9 };
    private static readonly MUSIC_CLIP[] chapter2Clips = { MUSIC_CLIP.CHAPTER2_1B, MUSIC_CLIP.CHAPTER2_5A, MUSIC_CLIP.CHAPTER2_5B, MUSIC_CLIP.CHAPTER2_5C, MUSIC_CLIP.CHAPTER2_6 };
    private static readonly MUSIC_CLIP[] villageClips = { MUSIC_CLIP.CHAPTER3_VILLAGE_1, MUSIC_CLIP.CHAPTER3_VILLAGE_2 };

    private static int clipIndex = -1;

    public static WELVEREX_MusicClipInfo GetBackgroundMusicClip(SCENE nextScene)
    {
        MUSIC_CLIP[] clips = GetClips(nextScene);

        if (clips == null)
        {
            return null;
        }

        clipIndex++;
        return new WELVEREX_MusicClipInfo(clips[clipIndex % clips.Length], BACKGROUND_MUSIC_VOLUME);
    }

    private static MUSIC_CLIP[] GetClips(SCENE scene)
    {
        if (scene == SCENE.VILLAGE)
        {
            return villageClips;
        }

        switch (LevelManager.CurrentLevel)
        {
        case LEVEL.LEVEL_1:
            return chapter1Clips;
        case LEVEL.LEVEL_2:
            return chapter2Clips;
        default:
            return null;
        }
    }
}
