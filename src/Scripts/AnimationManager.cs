using UnityEngine;

/// <summary>
/// Plays the clips of an object's legacy Animation component.
/// An object without an Animation component is left as it is.
/// </summary>
public static class AnimationManager
{
	/// <summary>
	/// Plays the clip from its first frame, or from its last frame backwards when reverse is set.
	/// </summary>
	public static void PlayAnimation(GameObject animatedObject, string clipName, bool reverse = false, float speed = 1f)
	{
		Animation animation = animatedObject.GetComponent<Animation>();

		if (animation == null)
			return;

		AnimationState state = animation[clipName];

		if (reverse)
		{
			state.speed = -speed;
			state.time = state.length;
		}
		else
		{
			state.speed = speed;
			state.time = 0f;
		}

		animation.Play(clipName);
	}

	public static void PlayAnimation(GameObject animatedObject, string clipName, float speed)
	{
		PlayAnimation(animatedObject, clipName, false, speed);
	}

	/// <summary>
	/// Poses the object at the clip's last frame without playing it.
	/// </summary>
	public static void SetAnimationToEndFrame(GameObject animatedObject, string clipName)
	{
		SampleAt(animatedObject, clipName, true);
	}

	/// <summary>
	/// Poses the object at the clip's first frame without playing it.
	/// </summary>
	public static void SetAnimationToFirstFrame(GameObject animatedObject, string clipName)
	{
		SampleAt(animatedObject, clipName, false);
	}

	public static void StopAnimation(GameObject animatedObject)
	{
		Animation animation = animatedObject.GetComponent<Animation>();

		if (animation == null)
			return;

		animation.Stop();
	}

	private static void SampleAt(GameObject animatedObject, string clipName, bool endFrame)
	{
		Animation animation = animatedObject.GetComponent<Animation>();

		if (animation == null)
			return;

		AnimationState state = animation[clipName];

		state.time = endFrame ? state.length : 0f;
		state.enabled = true;
		animation.Sample();
		state.enabled = false;
	}
}
