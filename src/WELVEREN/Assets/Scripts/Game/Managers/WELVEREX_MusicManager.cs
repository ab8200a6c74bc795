/*
 * Keeps static lists of foreground and background music layers, plus a shared timer that gates
 * background music. Background tracks only start once musicTimer reaches
 * allowToPlayBackgroundMusicTime. Each play resets the timer and sets the gate to the clip length
 * plus a 20 s pause; each stop sets it to 20 s plus the fade-out. As a result, background music
 * waits for a stretch of silence. Every play goes through PlayMusic, which creates a layer on the
 * audio manager, adds it to the matching list and keeps it across scene loads. The timer only
 * advances while an instance of this component runs Update.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("WELVEREX/Audio Engine/MusicManager")]
public class WELVEREX_MusicManager : MonoBehaviour
{
    private const float PAUSE_MAX_DURATION = 20.0f;

    /// <summary>
    /// Destroyed layers compare equal to null under Unity's object comparison, so each list is
    /// pruned before it is counted or added to.
    /// </summary>
    private static List<WELVEREX_AudioLayer> foregroundLayerList = new List<WELVEREX_AudioLayer>();
    private static List<WELVEREX_AudioLayer> backgroundLayerList = new List<WELVEREX_AudioLayer>();

    /// <summary>
    /// Counts seconds of unscaled time since the last reset. Both this and the gate start at 0, so
    /// the first background request passes.
    /// </summary>
    private static float musicTimer;

    private static float m_AllowToPlayBackgroundMusicTime;
    static float allowToPlayBackgroundMusicTime
    {
        get { return m_AllowToPlayBackgroundMusicTime; }
        set { m_AllowToPlayBackgroundMusicTime = value; }
    }

    public static void RemoveForegroundLayer(WELVEREX_AudioLayer audioLayer)
    {
        foregroundLayerList.Remove(audioLayer);
    }
    public static void RemoveBackgroundLayer(WELVEREX_AudioLayer audioLayer)
    {
        backgroundLayerList.Remove(audioLayer);
    }

    public static void ResetMusicTimer()
    {
        musicTimer = 0;
        allowToPlayBackgroundMusicTime = PAUSE_MAX_DURATION;
    }

    public static WELVEREX_AudioLayer PlayBackgroundMusic()
    {
        return PlayBackgroundMusic(SCENE.NULL);
    }

    public static WELVEREX_AudioLayer PlayBackgroundMusic(SCENE nextScene)
    {
        // Example: a 90 s clip starting sets the gate to 110 s. This returns null until 110 s have
        // passed, and the request is not queued.
        if (musicTimer < allowToPlayBackgroundMusicTime)
        {
            return null;
        }

        WELVEREX_MusicClipInfo backgroundMusicClip = WELVEREX_BackgroundMusicLogic.GetBackgroundMusicClip(nextScene);

        if (backgroundMusicClip == null)
        {
            return null;
        }

        WELVEREX_AudioManager.SetAudioChannelVolume(WELVEREX_AUDIO_CHANNEL.MUSIC_BACKGROUND, 1);
        return PlayMusic(backgroundMusicClip.musicClip, backgroundMusicClip.volume, 1, 1, false, WELVEREX_AUDIO_CHANNEL.MUSIC_BACKGROUND);
    }

    public static WELVEREX_AudioLayer PlayBackgroundMusic(MUSIC_CLIP musicClip, float volume) {
        if (musicTimer < allowToPlayBackgroundMusicTime)
        {
            return null;
        }

        WELVEREX_AudioManager.SetAudioChannelVolume(WELVEREX_AUDIO_CHANNEL.MUSIC_BACKGROUND, 1);
        return PlayMusic(musicClip, volume, 1, 1, false, WELVEREX_AUDIO_CHANNEL.MUSIC_BACKGROUND);
    }

    public static WELVEREX_AudioLayer PlayForegroundMusic(AudioClip musicClip, float volume)
    {
        return PlayForegroundMusic(musicClip, volume, 1, 0, false, false);
    }

    public static WELVEREX_AudioLayer PlayForegroundMusic(AudioClip musicClip, float maxVolume, float volumeScale, float delay = 0, bool loop = false, bool overlap = false) {

        if (!overlap)
        {
            // Without overlap, the current foreground layers fade out over 0.1 s before the new
            // one starts, and the background gate is reset.
            StopForegroundMusic(0.1f);
        }

        return PlayMusic(musicClip, maxVolume, volumeScale, delay, loop, WELVEREX_AUDIO_CHANNEL.MUSIC_FOREGROUND);
    }

    public static WELVEREX_AudioLayer PlayForegroundMusic(MUSIC_CLIP musicClip, float volume)
    {
        return PlayForegroundMusic(musicClip, volume, 1, 0, false, false);
    }

    public static WELVEREX_AudioLayer PlayForegroundMusic(MUSIC_CLIP musicClip, float maxVolume = 1, float volumeScale = 1, float delay = 0, bool loop = false, bool overlap = false, float fadInTime = 0) {

        if (!overlap) {
            StopForegroundMusic(0.1f);
        }

        // With fadInTime above 0, the layer starts at volume scale 0 and FadeIn raises it; on that
        // path the passed volumeScale never reaches PlayMusic.
        WELVEREX_AudioLayer audioLayer = PlayMusic(musicClip, maxVolume, fadInTime > 0 ? 0 : volumeScale, delay, loop, WELVEREX_AUDIO_CHANNEL.MUSIC_FOREGROUND);
        if (fadInTime > 0) {
            audioLayer.FadeIn(fadInTime);
        }
        return audioLayer;
    }

    public static void StopAllMusic(float fadeOutDuration) {
        StopForegroundMusic(fadeOutDuration);
        StopBackgroundMusic(fadeOutDuration);
    }

    public static void StopForegroundMusic(float fadeOutDuration) {

        foregroundLayerList.RemoveAll(delegate(WELVEREX_AudioLayer item) {
            return item == null;
        });

        if (foregroundLayerList.Count > 0) {
            ResetMusicTimer();
            // Example: a 2 s fade sets the gate to 22 s, so background music can return 22 s after
            // the stop.
            allowToPlayBackgroundMusicTime = PAUSE_MAX_DURATION + fadeOutDuration;

            foreach (WELVEREX_AudioLayer layer in foregroundLayerList) {
                layer.Stop(fadeOutDuration, true);
            }

            // Once each layer has been asked to stop, the list is cleared, so later stop calls do
            // not reach these layers again.
            foregroundLayerList.Clear();
        }
    }

    public static void StopBackgroundMusic(float fadeOutDuration) {

        backgroundLayerList.RemoveAll(delegate(WELVEREX_AudioLayer item) {
            return item == null;
        });

        if (backgroundLayerList.Count > 0)
        {
            ResetMusicTimer();
            allowToPlayBackgroundMusicTime = PAUSE_MAX_DURATION + fadeOutDuration;

            foreach (WELVEREX_AudioLayer layer in backgroundLayerList)
            {
                layer.Stop(fadeOutDuration, true);
            }

            backgroundLayerList.Clear();
        }
    }

    // Private Methods

    private static WELVEREX_AudioLayer PlayMusic(MUSIC_CLIP musicClip, float maxVolume, float volumeScale, float delay, bool loop, WELVEREX_AUDIO_CHANNEL channel)
    {
        // The enum member's name is the file name, so the clip must be named exactly like the
        // MUSIC_CLIP member.
        AudioClip clip = (AudioClip)Resources.Load("Music/" + musicClip);
        return PlayMusic(clip, maxVolume, volumeScale, delay, loop, channel);
    }

    private static WELVEREX_AudioLayer PlayMusic(AudioClip clip, float maxVolume, float volumeScale, float delay, bool loop, WELVEREX_AUDIO_CHANNEL channel) {

        WELVEREX_AudioLayer audioLayer = WELVEREX_AudioManager.CreateAudioLayer(clip, null, channel);
        // A channel other than the two music channels is not added to either list.
        ClearNullAudioLayersFromLists();

        switch (channel) {
        case WELVEREX_AUDIO_CHANNEL.MUSIC_BACKGROUND:
            backgroundLayerList.Add(audioLayer);
            break;
        case WELVEREX_AUDIO_CHANNEL.MUSIC_FOREGROUND:
            foregroundLayerList.Add(audioLayer);
            break;
        }

        DontDestroyOnLoad(audioLayer.gameObject);
        audioLayer.autoDestroy = true;
        audioLayer.Play(maxVolume, volumeScale, loop, delay);

        ResetMusicTimer();
        // The gate follows the clip just started, foreground clips included. A 90 s clip blocks
        // background music for 110 s, and the delay is not added.
        allowToPlayBackgroundMusicTime = clip.length + PAUSE_MAX_DURATION;

        return audioLayer;
    }

    private static void ClearNullAudioLayersFromLists()
    {
        backgroundLayerList.RemoveAll(delegate(WELVEREX_AudioLayer item) {
            return item == null;
        });

        foregroundLayerList.RemoveAll(delegate(WELVEREX_AudioLayer item) {
            return item == null;
        });
    }

    void Update()
    {
        // Unscaled time keeps counting while Time.timeScale pauses or slows the game.
        musicTimer += Time.unscaledDeltaTime;
    }
}
