using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// WELVEREX_MusicManager's foreground and background layers, their fades and stops, a GUI sound effect, and the
// environmental channel faded out and in by a scene change; then the layers' overlap and self-removal rules.
public class MusicTests
{
    [Fact]
    public void MusicAndSoundPlayFadeAndStopAsTheGameRunsThem()
    {
        NewProcess.Run(typeof(MusicTests), nameof(MusicAndSound), Game.NewDataFolder());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ForegroundMusicStopsTheForegroundLayersBeforeItUnlessItOverlaps(bool overlap)
    {
        NewProcess.Run(typeof(MusicTests), nameof(Overlap), Game.NewDataFolder(), overlap);
    }

    [Fact]
    public void AStoppedLayerRemovesItselfOnlyWhenItIsAutoDestroyed()
    {
        NewProcess.Run(typeof(MusicTests), nameof(StoppedLayers), Game.NewDataFolder());
    }

    static void MusicAndSound(string data)
    {
        Game.FirstStart(data);

        // Foreground music fading in, as CliffInit plays it: on its channel's group, silent, then at full volume.
        AudioClip clip = Music(MUSIC_CLIP.CHAPTER1_9, 2f);
        WELVEREX_AudioLayer foreground = WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER1_9, fadInTime: 0.5f);
        Assert.Same(clip, foreground.Clip);
        Assert.Same(WELVEREX_AUDIO_CHANNEL.MUSIC_FOREGROUND.GetAudioGroup(), foreground.audioSource.outputAudioMixerGroup);
        Assert.Equal(0f, foreground.audioSource.volume);
        StandIn.RunSeconds(0.25f);
        Assert.InRange(foreground.audioSource.volume, 0.2f, 0.8f);
        StandIn.RunSeconds(0.3f);
        Assert.Equal(1f, foreground.audioSource.volume);
        Assert.Contains(foreground, Layers("foregroundLayerList"));

        // Background music waits for a pause after the last music; the foreground layer goes when its clip ends.
        Music(MUSIC_CLIP.CHAPTER2_5A, 60f);
        Assert.Null(WELVEREX_MusicManager.PlayBackgroundMusic(MUSIC_CLIP.CHAPTER2_5A, 0.3f));
        StandIn.RunSeconds(1.5f);
        Assert.True(foreground == null);
        Assert.Empty(Layers("foregroundLayerList"));
        StandIn.RunSeconds(20.5f);
        WELVEREX_AudioLayer background = WELVEREX_MusicManager.PlayBackgroundMusic(MUSIC_CLIP.CHAPTER2_5A, 0.3f);
        Assert.Same(WELVEREX_AUDIO_CHANNEL.MUSIC_BACKGROUND.GetAudioGroup(), background.audioSource.outputAudioMixerGroup);
        Assert.Equal(0.3f, background.audioSource.volume);
        Assert.Equal(0f, Volume("MusicBackgroundVolume"));
        Assert.Contains(background, Layers("backgroundLayerList"));

        // A GUI sound effect plays on the sound-effects group and goes when its clip has ended.
        WELVEREX_SoundFxManager.PlaySoundFx(GUI_SOUND_FX.TASK_PANEL_OPEN);
        WELVEREX_AudioLayer sound = UnityEngine.Object.FindObjectsOfType<WELVEREX_AudioLayer>().Single(l => l != background);
        Assert.Equal("TASK_PANEL_OPEN", sound.Clip.name);
        Assert.Same(WELVEREX_AUDIO_CHANNEL.SOUNDFX.GetAudioGroup(), sound.audioSource.outputAudioMixerGroup);
        Assert.True(sound.audioSource.isPlaying);
        StandIn.RunFrames(3);
        Assert.True(sound == null);

        // A scene change fades the environmental channel out and, the new scene loaded, in again; the main menu's
        // _INIT stops all music, fading the background layer (kept over the change) out before it goes.
        Assert.Equal(0f, Volume("EnvironmentalVolume"));
        Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false);
        float lowest = 0f;
        Assert.True(Game.RunUntil(() =>
        {
            lowest = Math.Min(lowest, Volume("EnvironmentalVolume"));
            return Game.InScene(SCENE.MAIN_MENU) && Volume("EnvironmentalVolume") == 0f;
        }));
        Assert.Equal(-80f, lowest);
        Assert.InRange(background.audioSource.volume, 0.01f, 0.29f);
        StandIn.RunSeconds(0.6f);
        Assert.True(background == null);
        Assert.Empty(Layers("backgroundLayerList"));
    }

    // A foreground piece, then another (delayed, looping, as S42LeafBehaviour plays its loop): without overlap the
    // first fades out in 0.1 s and goes; background music is left alone either way.
    static void Overlap(string data, bool overlap)
    {
        Game.FirstStart(data);
        Music(MUSIC_CLIP.CHAPTER2_5A, 60f);
        Music(MUSIC_CLIP.CHAPTER1_INTRO, 60f);
        Music(MUSIC_CLIP.RELICS_LOOP, 60f);
        WELVEREX_AudioLayer background = WELVEREX_MusicManager.PlayBackgroundMusic(MUSIC_CLIP.CHAPTER2_5A, 0.3f);
        WELVEREX_AudioLayer first = WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER1_INTRO, 0.5f);
        WELVEREX_AudioLayer second = WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.RELICS_LOOP, 0.8f, 1f, 1f, true, overlap);
        StandIn.RunSeconds(0.3f);

        Assert.Equal(overlap, first != null);
        Assert.Equal(overlap ? new[] { first, second } : new[] { second }, Layers("foregroundLayerList"));
        Assert.True(second.audioSource.isPlaying);
        Assert.Equal(new[] { background }, Layers("backgroundLayerList"));
        Assert.Equal(0.3f, background.audioSource.volume);
    }

    // Music layers are autoDestroy: stopped with a fade, one goes and leaves the manager's lists; a layer a scene
    // makes itself (autoDestroy off) only falls silent and stays.
    static void StoppedLayers(string data)
    {
        Game.FirstStart(data);
        AudioClip clip = Music(MUSIC_CLIP.CHAPTER1_INTRO, 60f);
        WELVEREX_AudioLayer music = WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER1_INTRO, 0.5f);
        WELVEREX_AudioLayer wind = WELVEREX_AudioManager.CreateAudioLayer(clip, null, WELVEREX_AUDIO_CHANNEL.SOUNDFX);
        wind.Play(1f);
        music.Stop(0.5f);
        wind.Stop(0.5f);
        StandIn.RunSeconds(0.25f);
        Assert.InRange(music.audioSource.volume, 0.1f, 0.4f);
        Assert.True(wind.audioSource.isPlaying);

        StandIn.RunSeconds(0.35f);
        Assert.True(music == null);
        Assert.Empty(Layers("foregroundLayerList"));
        Assert.False(wind == null);
        Assert.False(wind.audioSource.isPlaying);
    }

    // The clip the music manager loads from Resources (the same cached asset), given a length.
    static AudioClip Music(MUSIC_CLIP musicClip, float length)
    {
        AudioClip clip = (AudioClip)Resources.Load("Music/" + musicClip);
        StandIn.SetClipLength(clip, length);
        return clip;
    }

    static float Volume(string parameter)
    {
        float volume;
        Assert.True(Engine.Settings.AudioSettings.Mixer.GetFloat(parameter, out volume));
        return volume;
    }

    // WELVEREX_MusicManager's private layer list.
    static List<WELVEREX_AudioLayer> Layers(string list)
    {
        FieldInfo field = typeof(WELVEREX_MusicManager).GetField(list, BindingFlags.Static | BindingFlags.NonPublic);
        return (List<WELVEREX_AudioLayer>)field.GetValue(null);
    }
}
