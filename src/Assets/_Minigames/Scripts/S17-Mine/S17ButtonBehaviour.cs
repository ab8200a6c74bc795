/*
 * Forwards a press to the magnet crane: plays the press sound and animation, calls the matching
 * move on S17MagnetBehaviour, and blocks further presses until the animation clip has run.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S17-Mine/S17ButtonBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S17ButtonBehaviour : InteractiveObjectBehaviour
{
	public enum BUTTON
	{
		LEFT	= 1,
		RIGHT	= 2,
		FORWARD	= 3,
		BACKWARD= 4
	};	
	public S17MagnetBehaviour magnetBehaviour;
	
	public AnimationClip buttonAnimationClip;
	
	public AudioSource buttonAudioSource;

	public BUTTON 		button;	
	
	bool behaveIsDone = true;

	public override void Behave()
	{
		if( behaveIsDone )
		{
			behaveIsDone = false;
			StartCoroutine(PushButton());
		}
	}
	
	
	IEnumerator PushButton()
	{
		// Pitch varies randomly between 0.95 and 1.05 so repeated presses don't sound identical.
		buttonAudioSource.pitch = Random.Range(0.95f, 1.05f);
		buttonAudioSource.Play();

		AnimationManager.PlayAnimation( gameObject, buttonAnimationClip.name );
		
		// A BUTTON value outside the four cases moves nothing, but the lock still lasts one clip
		// length.
		switch (button)
		{
			case BUTTON.LEFT:
				magnetBehaviour.MoveLeft();
				break;
			case BUTTON.RIGHT:
				magnetBehaviour.MoveRight();
				break;
			case BUTTON.FORWARD:
				magnetBehaviour.MoveForward();
				break;
			case BUTTON.BACKWARD:
				magnetBehaviour.MoveBackward();
				break;
		}

		yield return new WaitForSeconds(buttonAnimationClip.length);

		behaveIsDone = true;
	}
}
