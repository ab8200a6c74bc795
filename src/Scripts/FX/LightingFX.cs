/*
 * Plays a lightning flash animation and, after a random 1 to 2 second delay, plays the next
 * thunder sound at a slightly varied pitch. The sounds play in turn, and holding L triggers the
 * effect every frame.
 */
using UnityEngine;
using System.Collections;

public class LightingFX : MonoBehaviour {
    public AudioSource[] thunderAudioSource;
    public AnimationClip lightingAnimationClip;

    private int index=0;

    public void lighting() {
        StartCoroutine("lightEnumerator");
    }

    IEnumerator lightEnumerator()
    {
        AnimationManager.PlayAnimation(gameObject, lightingAnimationClip.name);
        yield return new WaitForSeconds(Random.Range(1f, 2f));
        thunderAudioSource[index].pitch = Random.Range(0.9f, 1f);
        thunderAudioSource[index].Play();

        // Cycles the sources in order: with three sources the index runs 0, 1, 2, 0.
        index = (index + 1) % thunderAudioSource.Length;
    }

    void Update() {
        if (Input.GetKey(KeyCode.L))
            lighting();
    }
}
