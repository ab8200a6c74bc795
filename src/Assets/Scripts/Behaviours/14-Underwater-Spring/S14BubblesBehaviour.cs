/*
 * Places the bubble effect at a fixed point and plays its sound and particles once when the object
 * starts.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S14-UNDERWATER/S14BubblesBehaviour")]
public class S14BubblesBehaviour : MonoBehaviour
{
	public ParticleSystem bubbleParticleSystem;
	public AudioSource bubbleAudioSource;

	void Start()
	{
		// Bubble can also be called with any other position to move and replay the effect.
		Bubble(new Vector3(-8.0f, -12.0f, 18.0f));
	}
	
	public void Bubble(Vector3 _position)
	{
		transform.position = _position;
		bubbleAudioSource.Play();
		bubbleParticleSystem.Play();
	}
}
