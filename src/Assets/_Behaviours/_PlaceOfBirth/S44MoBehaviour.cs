using UnityEngine;

// Mo at the place of birth: turns to Mii, waits where Mii climbs on, then rides the flying boat.
[AddComponentMenu("Behaviours/S44-Place Of Birth/S44MoBehaviour")]
public class S44MoBehaviour : MonoBehaviour
{
	public AnimationClip rotateToMiiAnimationClip;
	public Transform miiClimbsLocation;

	public void RotateToMiiForFirstTime()
	{
		AnimationManager.PlayAnimation(gameObject, rotateToMiiAnimationClip.name);
	}

	public void LocateWhenMiiClimbs()
	{
		transform.position = miiClimbsLocation.position;
		transform.rotation = miiClimbsLocation.rotation;
	}

	public void Parenting(Transform parent)
	{
		transform.parent = parent;
		transform.position = parent.position;
		transform.rotation = parent.rotation;
	}
}
