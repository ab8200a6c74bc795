/*
 * Drives a character's animation through a three-state machine: Start puts it in the freaking-out
 * state, Dancing plays the dance clip on loop, and FreakingOut cross-fades to the freak-out clip,
 * waits for its length, then drops to idle. Update acts only in the idle state, cross-fading to
 * the idle clip every frame.
 */
using UnityEngine;
using System.Collections;

public class BirdyMotor : MonoBehaviour {

	enum CHARACTER_STATE{
		IDLE,
		FREAKING_OUT,
		DANCING,
	}

	public GameObject characterPivot;

	public AnimationClip idleAnimation;
	public AnimationClip freakingAnimation;
	public AnimationClip dancingAnimation;

	private CHARACTER_STATE characterState;
	
	void Start () {
		characterState = CHARACTER_STATE.FREAKING_OUT;
	}

	public void Dancing(){
		characterState = CHARACTER_STATE.DANCING;
		
		characterPivot.GetComponent<Animation>()[dancingAnimation.name].wrapMode = WrapMode.Loop;
		characterPivot.GetComponent<Animation>().Play(dancingAnimation.name);
		
	}
	
	/// <summary>
	/// Runs only when started as a coroutine; the idle switch waits the full clip length, not the
	/// cross-fade time.
	/// </summary>
	public IEnumerator FreakingOut(){
		characterState = CHARACTER_STATE.FREAKING_OUT;
		characterPivot.GetComponent<Animation>().CrossFade(freakingAnimation.name);

		yield return new WaitForSeconds(characterPivot.GetComponent<Animation>()[freakingAnimation.name].length);

		characterState = CHARACTER_STATE.IDLE;
	}
	
	void Update(){
		switch(characterState){
		case CHARACTER_STATE.IDLE:
			//Idle animation
			characterPivot.GetComponent<Animation>().CrossFade(idleAnimation.name);
			break;
		}
		
	}
}
