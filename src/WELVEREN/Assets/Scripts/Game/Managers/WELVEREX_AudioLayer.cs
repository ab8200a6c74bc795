using UnityEngine;
using System.Collections;

// One sound on its own AudioSource. The source plays at maxVolume * volumeScale; the fades move the volume scale
// (0 = silent, 1 = maxVolume) over game time.
[AddComponentMenu("WELVEREX/Audio Engine/AudioLayer")]
[RequireComponent(typeof(AudioSource))]
public class WELVEREX_AudioLayer : MonoBehaviour
{
    private const float DEFAULT_FADE_DURATION = 1.0f;

    public bool autoDestroy;

    private AudioSource m_AudioSource;
    private float maxVolume;
    private float volumeScale = 1;
    private bool played;

    private bool isFading;
    private float fadeFrom;
    private float fadeTo;
    private float fadeDuration;
    private float fadeTimer;
    private bool stopOnFadeEnd;
    private bool destroyOnFadeEnd;

    public AudioSource audioSource
    {
        get { return m_AudioSource; }
    }

    public AudioClip Clip
    {
        get { return m_AudioSource.clip; }
        set { m_AudioSource.clip = value; }
    }

    public float Pitch
    {
        set { m_AudioSource.pitch = value; }
    }

    void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
        maxVolume = m_AudioSource.volume;
    }

    public WELVEREX_AudioLayer Play()
    {
        return Play(1);
    }

    public WELVEREX_AudioLayer Play(float volume)
    {
        return Play(volume, false);
    }

    public WELVEREX_AudioLayer Play(float volume, bool loop)
    {
        return Play(volume, 1, loop, 0);
    }

    public WELVEREX_AudioLayer Play(float volume, float volumeScale, bool loop)
    {
        return Play(volume, volumeScale, loop, 0);
    }

    public WELVEREX_AudioLayer Play(float volume, float volumeScale, bool loop, float delay)
    {
        maxVolume = volume;
        isFading = false;
        SetVolumeScale(volumeScale);
        m_AudioSource.loop = loop;
        m_AudioSource.PlayDelayed(delay);
        played = true;
        return this;
    }

    public void FadeIn(float duration = DEFAULT_FADE_DURATION)
    {
        SetVolumeScale(0);
        FadeTo(1, duration);
    }

    public void FadeOut(float duration)
    {
        FadeTo(0, duration);
    }

    public void FadeTo(float volumeScale, float duration)
    {
        fadeFrom = this.volumeScale;
        fadeTo = volumeScale;
        fadeDuration = duration;
        fadeTimer = 0;
        stopOnFadeEnd = false;
        isFading = true;
    }

    public void Stop()
    {
        isFading = false;
        m_AudioSource.Stop();
    }

    public void Stop(float fadeOutDuration)
    {
        Stop(fadeOutDuration, false);
    }

    public void Stop(float fadeOutDuration, bool destroy)
    {
        FadeTo(0, fadeOutDuration);
        stopOnFadeEnd = true;
        destroyOnFadeEnd = destroy;
    }

    // Fades in after the delay, holds for the duration and fades out, looping the clip meanwhile.
    public void PlayAndStopAutomation(float volume, float delay, float fadeInDuration, float duration, float fadeOutDuration)
    {
        StartCoroutine(PlayAndStopAutomationCoroutine(volume, delay, fadeInDuration, duration, fadeOutDuration));
    }

    IEnumerator PlayAndStopAutomationCoroutine(float volume, float delay, float fadeInDuration, float duration, float fadeOutDuration)
    {
        Play(volume, 0, true, delay);
        yield return new WaitForSeconds(delay);
        FadeIn(fadeInDuration);
        yield return new WaitForSeconds(fadeInDuration + duration);
        Stop(fadeOutDuration);
    }

    void Update()
    {
        if (isFading)
        {
            fadeTimer += Time.deltaTime;
            float t = fadeTimer < fadeDuration ? fadeTimer / fadeDuration : 1;
            SetVolumeScale(Mathf.Lerp(fadeFrom, fadeTo, t));

            if (t >= 1)
            {
                isFading = false;

                if (stopOnFadeEnd)
                {
                    m_AudioSource.Stop();

                    if (destroyOnFadeEnd)
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }

        if (autoDestroy && played && !m_AudioSource.isPlaying)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        WELVEREX_MusicManager.RemoveForegroundLayer(this);
        WELVEREX_MusicManager.RemoveBackgroundLayer(this);
    }

    private void SetVolumeScale(float volumeScale)
    {
        this.volumeScale = volumeScale;
        m_AudioSource.volume = maxVolume * volumeScale;
    }
}
