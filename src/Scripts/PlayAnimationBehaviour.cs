/*
 * Plays an optional sound and, through AnimationManager, a named clip on a target object.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/Generic/Play Animation Behaviour")]
public class PlayAnimationBehaviour : InteractiveObjectBehaviour
{
	public GameObject thisGameObject;
	public AnimationClip animationClip;
    public AudioSource audioSource;
    public bool reverse;

    public override void Behave()
    {
        Play();
    }

    /// <summary>
    /// Returns the clip length in seconds for callers to wait on. It returns 0 when the target
    /// lacks an Animation component or no clip is set, and the sound still plays in that case.
    /// </summary>
    public float Play()
	{

		if (thisGameObject == null) {
			thisGameObject = gameObject;
		}

        if (audioSource != null)
        {
            audioSource.Play();
        }

		if (thisGameObject.GetComponent<Animation>() != null && animationClip != null) {
            AnimationManager.PlayAnimation(thisGameObject, animationClip.name, reverse);

			return animationClip.length;
		}

		return 0;
	}
}
