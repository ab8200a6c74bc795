using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("WELVEREX/Audio Tools/ForegroundAlgorithmicMusic")]
public class WELVEREX_ForegroundAlgorithmicMusic : MonoBehaviour
{
    public AudioClip[] audioClips;
    public bool playOnAwake;
    public float playOnAwakeDelay = 1;

    private float audioClipLength;
    private float timer;
    private float nextNoteTimer;
    private int note;
    private bool isPlaying;

    void Start()
    {
        audioClipLength = audioClips[0].length;

        if (playOnAwake)
        {
            Play(playOnAwakeDelay);
        }
    }

    public void Stop() 
    {
        isPlaying = false;
    }

    public void Play(float delay)
    {
        StartCoroutine(StartPlaying(delay));
    }

    IEnumerator StartPlaying(float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayNextNote(0);
        isPlaying = true;
    }

    int PlayNextNote(int currentNote)
    {
        timer = 0;
        nextNoteTimer = Random.Range(audioClipLength / 2, audioClipLength / 2 + audioClipLength);
        note = Random.Range(0, audioClips.Length);
        WELVEREX_MusicManager.PlayForegroundMusic(audioClips[note], .3f, Random.Range(.8f, 1), 0, false, true);
        return note;
    }

    void Update()
    {
        if (isPlaying)
        {
            timer += Time.unscaledDeltaTime;

            if (timer > nextNoteTimer)
            {
                PlayNextNote(note);
            }
        }
    }
}
