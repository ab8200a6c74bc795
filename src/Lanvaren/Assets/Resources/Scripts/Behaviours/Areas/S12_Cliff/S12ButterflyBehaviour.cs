/*
 * Makes the butterfly visible, plays its flight clip through AnimationManager, waits for the
 * clip's length and hides it again. Fly is a coroutine, so a caller must run it with
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class S12ButterflyBehaviour : MonoBehaviour
{
	public AnimationClip butterflyFlightAnimationClip;

// ========================================================================== //

	public IEnumerator Fly ()
	{
		Show();
		AnimationManager.PlayAnimation(gameObject, butterflyFlightAnimationClip.name);
		// The wait uses the clip state's length on this object's Animation component, so the model
		// hides when the flight ends.
		yield return new WaitForSeconds(GetComponent<Animation>()[butterflyFlightAnimationClip.name].length);
		Hide();
	}
	private void Hide ()
	{
		transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
		transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled = false;
		transform.GetChild(0).GetChild(1).GetComponent<MeshRenderer>().enabled = false;
	}
	private void Show ()
	{
		transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
		transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled = true;
		transform.GetChild(0).GetChild(1).GetComponent<MeshRenderer>().enabled = true;
	}
}
