/*
 * Replays a particle system at random intervals while enabled. EnableFX shows the renderer and
 * picks the first delay, and Update counts time and calls Emit once that delay passes. Emit
 * restarts the system and draws a new delay. DisableFX stops the countdown and clears the
 * particles.
 */
using UnityEngine;

public class SleepParticleFX : MonoBehaviour
{
	public ParticleSystem zPS;

	public float minEmitTimeInterval = 2;
	public float maxEmitTimeInterval = 6;

	private float timer;
	private float timerTarget;
	private bool isEnabled;

	public void EnableFX()
	{
		zPS.GetComponent<Renderer>().enabled = true;

		timer = 0;
		timerTarget = Random.Range(minEmitTimeInterval, maxEmitTimeInterval);
		isEnabled = true;
	}

	public void DisableFX()
	{
		isEnabled = false;
		zPS.Stop();
		zPS.Clear();
        zPS.time = 0;
	}

	private void Emit()
	{
		zPS.Play();
		timer = 0;
		timerTarget = Random.Range(minEmitTimeInterval, maxEmitTimeInterval);
	}

	private void Update()
	{
		if (isEnabled)
		{
			timer += Time.deltaTime;

			if (timer > timerTarget)
			{
				Emit();
			}
		}
	}
}
