/*
 * Runs the leaf's flight: it sets the animator's Flight bool, plays the flight clip, waits for the
 * clip's length and then deactivates the leaf. The place-of-birth intro starts it as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class S44LeafBehaviour : MonoBehaviour {
	public Animator animator;
	public AnimationClip leafFlightAnimaitonClip;
	private int flightId;
	private readonly string FLIGHT_ANIMATOR_BOOL="Flight";

	public IEnumerator Flight(){
		flightId  =Animator.StringToHash(FLIGHT_ANIMATOR_BOOL);
		animator.SetBool(flightId,true);
		
		AnimationManager.PlayAnimation(gameObject,leafFlightAnimaitonClip.name);
		yield return new WaitForSeconds(leafFlightAnimaitonClip.length);
		gameObject.SetActive(false);
	}
}
