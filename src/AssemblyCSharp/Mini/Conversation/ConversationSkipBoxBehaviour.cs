/*
 * Skip button for conversations. ShowSkipButton places the button near the right screen edge and
 * arms it. A click forwards a skip to the ConversationSystem given through SetConversationSystem
 * and plays a short scale pulse. behaveIsDone blocks further clicks until the pulse ends, and
 * hiding the button also clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConversationSkipBoxBehaviour : MonoBehaviour {

	//PRIVATE FIELDS
	private ConversationSystem conversationSystem;
	
	/// <summary>
	/// True only while the button is shown and no pulse is running; ShowSkipButton sets it, while
	/// SkipTrigger and HiddeSkipButton clear it.
	/// </summary>
	private bool behaveIsDone;
	private TransformLerpAnimation lerpAnimation;	
	private float newPositionX;
	
	private FadeMeshFX fadeFX;


	//CONST FIELDS
	private const float buttonResponseAnimDuration = 0.4f;

	//METHODS
	private void Start () {
		lerpAnimation = GetComponent<TransformLerpAnimation>();
		fadeFX = GetComponent<FadeMeshFX>();
		HiddeSkipButton();
	}

	private void OnMouseUpAsButton() {
		if (behaveIsDone) {
			SkipTrigger();
		}
	}

	private void SkipTrigger () {
		if (behaveIsDone) {
			behaveIsDone = false;
			// Started by name so HiddeSkipButton can stop it with StopCoroutine using the same
			// string.
			StartCoroutine("SkipTriggerCoroutine");
		}
	}
	private IEnumerator SkipTriggerCoroutine () {
		conversationSystem.SkipTrigger();
		
		lerpAnimation.pingPong = true;
		lerpAnimation.Lerp(transform.localScale, transform.localScale * 1.2f, buttonResponseAnimDuration);
		yield return new WaitForSeconds(buttonResponseAnimDuration);
		
		behaveIsDone = true;
	}

	public void SetConversationSystem(ConversationSystem conversationSystem) {
		this.conversationSystem = conversationSystem;
	}

	public void ShowSkipButton() {
		// Screen.width * 0.94 puts the button 94 percent across the screen, e.g. pixel 1804.8 on a
		// 1920-wide screen, converted to world space at the near clip plane; only x is taken, y
		// and z stay as they were.
		newPositionX = Engine.GetActiveCamera().ScreenToWorldPoint(new Vector3(Screen.width * 0.94f, 0f, Engine.GetActiveCamera().nearClipPlane)).x;
		transform.position = new Vector3(newPositionX, transform.position.y, transform.position.z);
		transform.localScale = Vector3.one * 0.5f;
		fadeFX.FadeIn(0.2f);
		behaveIsDone = true;
	}

	public void HiddeSkipButton() {
		StopCoroutine("SkipTriggerCoroutine");
		behaveIsDone = false;
		fadeFX.FadeOut(0.2f);
	}


}
