using UnityEngine;

// One of Mo's children (yellow male, orange male, pink female): each plays its own intro clip.
[AddComponentMenu("Behaviours/S44-Place Of Birth/S44ChildBehaviour")]
public class S44ChildBehaviour : MonoBehaviour
{
	public AnimationClip introAnimationClip;
	public AnimationClip breakEggAnimationClip;

	public void YellowMaleIntro()
	{
		PlayIntro();
	}

	public void OrangeMaleIntro()
	{
		PlayIntro();
	}

	public void FemaleIntro()
	{
		PlayIntro();
	}

	// The female comes out of her egg; returns how long that takes.
	public float FemaleBreakEgg()
	{
		AnimationManager.PlayAnimation(gameObject, breakEggAnimationClip.name);
		return breakEggAnimationClip.length;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void PlayIntro()
	{
		AnimationManager.PlayAnimation(gameObject, introAnimationClip.name);
	}
}
