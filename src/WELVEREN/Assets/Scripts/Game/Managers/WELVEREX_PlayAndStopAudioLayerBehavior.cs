/*
 * Plays a clip on the chosen channel as a new audio layer. The layer is set fully non-spatial
 * through spatialBlend 0 and kept across scene loads. It is given the volume, delay, fade-in,
 * duration and fade-out timings, and runs them through its own automation.
 */
using UnityEngine;

[AddComponentMenu("WELVEREX/Audio Tools/Play And Stop Automation")]
public class WELVEREX_PlayAndStopAudioLayerBehvaiour : InteractiveObjectBehaviour {

    public WELVEREX_AUDIO_CHANNEL channel;
    public AudioClip clip;
    public float volume;
    public float delay;
    public float fadeInDuration;
    public float duration;
    public float fadeOutDuration;

    public override void Behave()
    {
        Play ();
    }

    public void Play()
    {
        WELVEREX_AudioLayer audioLayer = WELVEREX_AudioManager.CreateAudioLayer(clip, null, channel);
        audioLayer.audioSource.spatialBlend = 0.0f;
        audioLayer.audioSource.spread = 180.0f;
        DontDestroyOnLoad(audioLayer.gameObject);
        audioLayer.autoDestroy = true;
        audioLayer.PlayAndStopAutomation (volume, delay, fadeInDuration, duration, fadeOutDuration);
    }
}
