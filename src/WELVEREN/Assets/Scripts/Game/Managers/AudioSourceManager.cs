using UnityEngine;

[AddComponentMenu("WELVEREX/Audio Tools/AudioSourceManager")]
[RequireComponent(typeof(AudioSource))]
public class AudioSourceManager : MonoBehaviour
{
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayAudio()
    {
        audioSource.Play();
    }

    public void StopAudio()
    {
        audioSource.Stop();
    }
}
