/*
 * Runs a dialog as a state machine. StartConversation stores the dictionaries and switches to the
 * conversation camera. Init then loads each dialog box with the current state plus its condition
 * and action flags. Response moves to the state mapped from the chosen box key and reruns Init,
 * until the EXIT state shows the skip button and hands control to finalBehaviour. SkipLoop and
 * SkipTrigger share skipTrigger and skipLoopTimer, so a coroutine can wait for either a skip or a
 * timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConversationSystem : MonoBehaviour {

	//PUBLIC FIELDS
	public Transform characterDialogPivot;
	public Camera conversationCamera;
	public ConversationDialogBoxBehaviour[] conversationDialogBoxBehaviour;
	public ConversationSkipBoxBehaviour conversationSkipBoxBehaviour;
	public InteractiveObjectBehaviour finalBehaviour;
	public string dialoguePrefix;
	
	//PRIVATE FIELDS
	private const string EXIT_STATE = "EXIT";

	private string currentState;
	private float delay;
	private FLAG_STATE_ID actionState;
	private FLAG_STATE_ID conditionState;
	private string currentDictionaryKey;
	/// <summary>
	/// Maps a box key (state name plus box number) to the next state; Response reads it with the
	/// indexer, so a missing key throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, string> conversationStateMachine;
	private Dictionary<string, FLAG_STATE_ID> conditionStateMachine;
	private Dictionary<string, FLAG_STATE_ID> actionStateMachine;

	private bool skipTrigger;

	private float skipLoopTimer;
	/// <summary>
	/// SkipTrigger ignores skips until skipLoopTimer has passed this many seconds since SkipLoop
	/// reset it.
	/// </summary>
	private readonly float SKIP_MIN_DURATION = 0.3f;


	//METHODS
	private void Start () {
		if (conversationSkipBoxBehaviour != null) {
			conversationSkipBoxBehaviour.SetConversationSystem(this);
		}
	}

	public IEnumerator SkipLoop (float maxDuration) {
		skipTrigger = false;
		skipLoopTimer = 0f;
		// Ends when a skip arrives or when Update has advanced skipLoopTimer to maxDuration;
		// Update keeps counting even when no SkipLoop is running.
		while (!skipTrigger && skipLoopTimer < maxDuration) {
			yield return null;
		}
	}

	public void SkipTrigger () {
		if (skipLoopTimer > SKIP_MIN_DURATION) {
			skipTrigger = true;
		}
	}

	void Update () {
		skipLoopTimer += Time.deltaTime;
	}

	public void StartConversation (Dictionary<string, string> stateMachine, string initState) {
		StartConversation (stateMachine, initState, null, null);
	}

	public void StartConversation (Dictionary<string, string> stateMachine, string initState, Dictionary<string, FLAG_STATE_ID> conditions, Dictionary<string, FLAG_STATE_ID> actions) {
		conversationStateMachine = stateMachine;
		conditionStateMachine = conditions;
		actionStateMachine = actions;
		currentState = initState;
		if (conversationCamera != null) {
			conversationCamera.enabled = true;
			Engine.SetActiveCamera(conversationCamera);
		}
		Engine.SetTouchEnabled(true);
		StartCoroutine(Init());
	}

	private IEnumerator Init () {
		if (conversationSkipBoxBehaviour != null) {
			conversationSkipBoxBehaviour.HiddeSkipButton();
		}
		delay = 0.1f;
		foreach (ConversationDialogBoxBehaviour cdbb in conversationDialogBoxBehaviour) {
			// The key is the state name followed by the box enum's integer, e.g. state "A" and box
			// 2 give "A2". Keys missing from the dictionaries fall back to ALWAYS and NULL.
			currentDictionaryKey = currentState + ((int) cdbb.conversationDialogueBox).ToString();

			conditionState = FLAG_STATE_ID.ALWAYS;
			if (conditionStateMachine != null && conditionStateMachine.ContainsKey(currentDictionaryKey)) {
				conditionState = conditionStateMachine[currentDictionaryKey];
			}

			actionState = FLAG_STATE_ID.NULL;
			if (actionStateMachine != null && actionStateMachine.ContainsKey(currentDictionaryKey)) {
				actionState = actionStateMachine[currentDictionaryKey];
			}

			cdbb.SetState(currentState, conditionState, actionState);
			yield return new WaitForSeconds(delay);
			// Halving the wait staggers the boxes: 0.1, 0.05, 0.025 seconds and so on.
			delay = delay / 2f;
		}
	}
	
	public IEnumerator Response (string stateBox) {
		currentState = conversationStateMachine[stateBox];
		if (currentState != EXIT_STATE) {
			yield return StartCoroutine(Init());
			Engine.SetTouchEnabled(true);
		} else {
			if (conversationSkipBoxBehaviour != null) {
				conversationSkipBoxBehaviour.ShowSkipButton();
			}
			// This is an exact type check, so a subclass of ConversationResponseBehaviour goes
			// through Behave instead of Response.
			if (finalBehaviour.GetType() == typeof(ConversationResponseBehaviour)) {
				((ConversationResponseBehaviour)finalBehaviour).Response(stateBox);
			} else {
				finalBehaviour.Behave();
			}
		}
	}

	public void Exit() {
		if (conversationCamera != null) {
			conversationCamera.enabled = false;
		}
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		if (conversationSkipBoxBehaviour != null) {
			conversationSkipBoxBehaviour.HiddeSkipButton();
		}
	}
}
