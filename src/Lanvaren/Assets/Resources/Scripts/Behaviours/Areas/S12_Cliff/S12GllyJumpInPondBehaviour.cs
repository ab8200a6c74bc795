/*
 * Plays the jump sound and animation on gilly. After 0.5 seconds it plays the splash sound and
 * particles, and one second later it deactivates this object. Jump starts the coroutine itself.
 */
using UnityEngine;
using System.Collections;

public class S12GllyJumpInPondBehaviour : MonoBehaviour
{
	public GameObject gilly;
	public AnimationClip jumpAnimationClip;
	public AudioClip jumpAudioClip;
	public AudioClip splashAudioClip;
	public AudioSource gillyAudioSource;
	public ParticleSystem splashPS;

// ========================================================================== //

	public void Jump ()
	{
		StartCoroutine(JumpIEnumerator());
	}

	private IEnumerator JumpIEnumerator ()
	{
		gillyAudioSource.PlayOneShot(jumpAudioClip);
		AnimationManager.PlayAnimation(gilly, jumpAnimationClip.name);
		yield return new WaitForSeconds(0.5f);
		gillyAudioSource.PlayOneShot(splashAudioClip);
		splashPS.Play();
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
