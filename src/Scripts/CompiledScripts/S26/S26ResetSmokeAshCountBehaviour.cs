/*
 * Resets the shared counter of falling stones collected with the bucket.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26ResetSmokeAshCountBehaviour")]
public class S26ResetSmokeAshCountBehaviour : InteractiveObjectBehaviour
{
	public override void Behave()
	{
		S26SmokeAshBehaviour.ResetSmokeAshCount();
	}
}
