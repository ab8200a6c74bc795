/*
 * Plays the mountain break animation and sound when called through
 * S21HamsterBehaviour.BrakeMountain, and on load snaps the animation to its end frame once
 * S21_HAMSTER_INTRO_DONE is set.
 */
using UnityEngine;

public class S21MountainBreakBehaviour : InteractiveObjectBehaviour
{
	public AnimationClip breakMountainAnimationClip;
	public AudioSource  breakAudioSource;

	#region Unity Callbacks
	
	// Use this for initialization
	void Start ()
	{
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_INTRO_DONE))
		{
			AnimationManager.SetAnimationToEndFrame(gameObject, breakMountainAnimationClip.name);
		}
	}

	#endregion

    #region Public Methods
	public void BrakeMountain()
	{
		breakAudioSource.Play();
		AnimationManager.PlayAnimation(gameObject, breakMountainAnimationClip.name);
	}
    #endregion
}
