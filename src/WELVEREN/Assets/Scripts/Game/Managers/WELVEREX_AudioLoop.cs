using UnityEngine;
using System.Collections;

// Loops the clip of its AudioSource at the source's volume; Stop fades it out over game time.
[AddComponentMenu("WELVEREX/Audio Tools/AudioLoop")]
[RequireComponent(typeof(AudioSource))]
public class WELVEREX_AudioLoop : MonoBehaviour
{
    private AudioSource audioSource;
    private float volume;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        volume = audioSource.volume;
    }

    public void Play()
    {
        StopAllCoroutines();
        audioSource.volume = volume;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void Stop(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutAndStop(duration));
    }

    IEnumerator FadeOutAndStop(float duration)
    {
        float fromVolume = audioSource.volume;
        float timer = 0;

        while (timer < duration)
        {
            audioSource.volume = Mathf.Lerp(fromVolume, 0, timer / duration);
            yield return null;
            timer += Time.deltaTime;
        }

        audioSource.Stop();
        audioSource.volume = volume;
    }
}
