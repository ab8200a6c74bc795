using System.Collections;
using UnityEngine;

/// <summary>
/// The cup Mii pours over Jo the bush: plays the spill and puts the cup away when it is over.
/// </summary>
public class CoffeeCupSpillAnimation : MonoBehaviour
{
	[SerializeField]
	private AnimationClip spillAnimationClip;

	public IEnumerator SpillCoffee()
	{
		AnimationManager.PlayAnimation(gameObject, spillAnimationClip.name);

		yield return new WaitForSeconds(spillAnimationClip.length);

		gameObject.SetActive(false);
	}
}
