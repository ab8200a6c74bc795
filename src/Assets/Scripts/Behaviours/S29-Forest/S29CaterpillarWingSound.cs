/*
 * Plays the wing opening and closing sounds on one AudioSource, each at a random pitch from 0.95
 * to 1.0; the closing clip plays at 0.3 volume.
 */
using UnityEngine;

public class S29CaterpillarWingSound : MonoBehaviour {
	public AudioSource audioSource;

	public AudioClip wingsAudioClip;
	public AudioClip wingsReverseAudioClip;

	public void OpenWings(){
		audioSource.pitch = Random.Range(0.95f, 1.0f);

		audioSource.PlayOneShot(wingsAudioClip, 1.0f);
	}

	public void CloseWings(){
		audioSource.pitch = Random.Range(0.95f, 1.0f);

		audioSource.PlayOneShot(wingsReverseAudioClip, 0.3f);
	}
}
