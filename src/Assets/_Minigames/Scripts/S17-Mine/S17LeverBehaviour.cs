/*
 * Toggles the magnet on or off with each pull. The lever's starting pose follows the saved
 * S17_MAGNET_ON flag, and a new pull is refused until the clip length has passed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S17-Mine/S17LeverBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S17LeverBehaviour : InteractiveObjectBehaviour
{
	public S17MagnetBehaviour magnetBehaviour;
	
	public AnimationClip leverAnimationClip;
	
	public AudioSource leverAudioSource;
	bool behaveIsDone = true;

	void Start()
	{
		// If the magnet was saved as on, the lever is shown already pulled.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_ON))
		{
			AnimationManager.SetAnimationToEndFrame(gameObject, leverAnimationClip.name);
		}
	}
	
	public override void Behave()
	{
		if( behaveIsDone )
		{
			behaveIsDone = false;
			StartCoroutine(PullLever());
		}
	}
	
	
	IEnumerator PullLever()
	{
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_MAGNET_ON))
		{
			// MagnetizeOn and MagnetizeOff return false while the magnet is moving or magnetizing.
			// In that case no sound or animation plays, but the lock still lasts one clip length.
			if ( magnetBehaviour.MagnetizeOn() )
			{
				leverAudioSource.pitch = Random.Range(0.95f, 1.05f);
				leverAudioSource.Play();
				AnimationManager.PlayAnimation(	gameObject, leverAnimationClip.name, 2f );
			}
		}
		else
		{
			if ( magnetBehaviour.MagnetizeOff() )
			{
				leverAudioSource.pitch = Random.Range(0.95f, 1.05f);
				leverAudioSource.Play();
				AnimationManager.PlayAnimation(	gameObject, leverAnimationClip.name, true, 2f );
			}
		}

		yield return new WaitForSeconds(leverAnimationClip.length);

		behaveIsDone = true;
	}
}
