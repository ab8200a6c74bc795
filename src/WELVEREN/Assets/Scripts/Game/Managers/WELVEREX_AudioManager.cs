using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A channel's volume is the exposed parameter "<Channel>Volume" of the settings' mixer, in dB from -80 (silent, 0) to
// 0 (full, 1), as FastForwardManager sets "FastForwardSoundVolume". Channel fades run on a hidden runner object.
public static class WELVEREX_AudioManager
{
    private const float MIN_VOLUME_DB = -80.0f;
    private const float MAX_VOLUME_DB = 0.0f;

    private static Runner runner;
    private static Dictionary<WELVEREX_AUDIO_CHANNEL, Coroutine> channelFades = new Dictionary<WELVEREX_AUDIO_CHANNEL, Coroutine>();

    private class Runner : MonoBehaviour
    {
    }

    static WELVEREX_AudioManager()
    {
        WELVEREX_SoundFxManager.Init();
    }

    public static WELVEREX_AudioLayer CreateAudioLayer(AudioClip clip, Transform parent = null, WELVEREX_AUDIO_CHANNEL channel = WELVEREX_AUDIO_CHANNEL.SOUNDFX)
    {
        GameObject audioLayerGameObject = new GameObject("AudioLayer");
        audioLayerGameObject.transform.parent = parent;

        WELVEREX_AudioLayer audioLayer = audioLayerGameObject.AddComponent<WELVEREX_AudioLayer>();
        audioLayer.audioSource.outputAudioMixerGroup = channel.GetAudioGroup();
        audioLayer.Clip = clip;

        return audioLayer;
    }

    public static void PlaySoundFX(AudioClip clip, Vector3 position, float volume, float pitch)
    {
        WELVEREX_AudioLayer audioLayer = CreateAudioLayer(clip, null, WELVEREX_AUDIO_CHANNEL.SOUNDFX);
        audioLayer.transform.position = position;
        audioLayer.Pitch = pitch;
        audioLayer.autoDestroy = true;
        audioLayer.Play(volume, false);
    }

    public static void SetAudioChannelVolume(WELVEREX_AUDIO_CHANNEL channel, float volume)
    {
        Engine.Settings.AudioSettings.Mixer.SetFloat(GetVolumeParameter(channel), Mathf.Lerp(MIN_VOLUME_DB, MAX_VOLUME_DB, volume));
    }

    public static void FadeInAudioChannel(WELVEREX_AUDIO_CHANNEL channel, float duration)
    {
        FadeAudioChannel(channel, 1, duration);
    }

    public static void FadeOutAudioChannel(WELVEREX_AUDIO_CHANNEL channel, float duration)
    {
        FadeAudioChannel(channel, 0, duration);
    }

    // Private Methods

    private static void FadeAudioChannel(WELVEREX_AUDIO_CHANNEL channel, float volume, float duration)
    {
        if (runner == null)
        {
            GameObject runnerGameObject = new GameObject("WELVEREX_AudioManager");
            Object.DontDestroyOnLoad(runnerGameObject);
            runner = runnerGameObject.AddComponent<Runner>();
        }

        Coroutine fade;
        if (channelFades.TryGetValue(channel, out fade) && fade != null)
        {
            runner.StopCoroutine(fade);
        }

        channelFades[channel] = runner.StartCoroutine(FadeAudioChannelCoroutine(channel, volume, duration));
    }

    private static IEnumerator FadeAudioChannelCoroutine(WELVEREX_AUDIO_CHANNEL channel, float volume, float duration)
    {
        float fromVolume = GetAudioChannelVolume(channel);
        float timer = 0;

        while (timer < duration)
        {
            SetAudioChannelVolume(channel, Mathf.Lerp(fromVolume, volume, timer / duration));
            yield return null;
            timer += Time.deltaTime;
        }

        SetAudioChannelVolume(channel, volume);
    }

    private static float GetAudioChannelVolume(WELVEREX_AUDIO_CHANNEL channel)
    {
        float volumeDB;
        if (!Engine.Settings.AudioSettings.Mixer.GetFloat(GetVolumeParameter(channel), out volumeDB))
        {
            return 1;
        }

        return Mathf.InverseLerp(MIN_VOLUME_DB, MAX_VOLUME_DB, volumeDB);
    }

    private static string GetVolumeParameter(WELVEREX_AUDIO_CHANNEL channel)
    {
        switch (channel)
        {
        case WELVEREX_AUDIO_CHANNEL.ENVIRONMENTAL:
            return "EnvironmentalVolume";
        case WELVEREX_AUDIO_CHANNEL.MUSIC_BACKGROUND:
            return "MusicBackgroundVolume";
        case WELVEREX_AUDIO_CHANNEL.MUSIC_FOREGROUND:
            return "MusicForegroundVolume";
        default:
            return "SoundFxVolume";
        }
    }
}
