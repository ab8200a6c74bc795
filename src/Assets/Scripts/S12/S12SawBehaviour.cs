/*
 * Drives the saw for the flute cutscene. Start hides it and renames its object so other scripts
 * can find it. Cut shows and animates the saw with sound and particles for 3.5 seconds, then hides
 * it and destroys its object.
 */
using UnityEngine;
using System.Collections;

public class S12SawBehaviour : MonoBehaviour 
{
	public GameObject saw;
	public AudioSource sawAudioSource;

	public AnimationClip sawCutFluteAnimationClip;
	public ParticleSystem pSytem;

	private const float CUT_DURATION = 3.5f;

	void Start () 
	{
		// S12BambooFenchBehaviour finds this component through this exact name.
		this.name = "saw-cliff";

		saw.GetComponent<MeshRenderer>().enabled = false;
		saw.GetComponent<OscillateAnimation>().enabled = false;
	}

	public IEnumerator Cut()
	{
		sawAudioSource.Play();

		saw.GetComponent<MeshRenderer>().enabled = true;
		saw.GetComponent<OscillateAnimation>().enabled = true;

		AnimationManager.PlayAnimation(gameObject, sawCutFluteAnimationClip.name);

		pSytem.Play();

		yield return new WaitForSeconds(CUT_DURATION);

		pSytem.Stop();

		saw.GetComponent<MeshRenderer>().enabled = false;
		saw.GetComponent<OscillateAnimation>().enabled = false;

		// Destroying the object means Cut can run only once.
		Destroy(gameObject, 1f);
	}
}
