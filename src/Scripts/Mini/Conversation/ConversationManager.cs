/*
 * Drives a menu-based conversation through one static instance. StartConversation switches the
 * game state and runs Init, which sets up every action box with its key, condition and action
 * flags and a callback, then shows the boxes. Choosing a box sets its flag, runs its action, hides
 * the boxes and calls Response. Response reads the next state and reruns Init until EXIT.
 * InputManager events reach SkipTrigger and actOption, and SkipLoop lets other coroutines wait for
 * a skip or a timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Brisatec.Inputs;
using Brisatec.Framework;


namespace Brisatec.Conversation
{
	public static class ConversationState
	{
		public static string EXIT = "EXIT";
		public static string CONTINUE = "CONTINUE";
	}

	/// <summary>
	/// Bundles the dictionaries a conversation needs; keys are a state name followed by a box
	/// number.
	/// </summary>
	public struct ConversationData
	{
		public string dialoguePrefix;
		public Dictionary<string, string> conversationStateMachine;
		public Dictionary<string, FLAG_STATE_ID> conditionStateMachine;
		public Dictionary<string, FLAG_STATE_ID> actionStateMachine;
		public Dictionary<string, Action> realActionStateMachine;
		public Action<string> defualtResponseAction;

		/// <summary>
		/// Adds a conversation choices, sets all choices to "EXIT" as default (exit conversation). 
		/// This method has to be called after all conversation variables has been filled. 
		/// </summary>
		public void AddConversationChoices(string[] boxChoiceArray)
		{
			// Replaces any existing map; a repeated choice in the array makes Add throw
			// ArgumentException.
			conversationStateMachine = new Dictionary<string, string>();
			for (int i = 0; i < boxChoiceArray.Length; i++)
			{
				conversationStateMachine.Add(boxChoiceArray[i], ConversationState.EXIT);
			}
		}
	}


	public class ConversationManager:MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance to wake; the static methods use it, so an instance must have
		/// run Awake before they are called.
		/// </summary>
		private static ConversationManager m_instance;
		private readonly int SHOW_BOOL_ANIM_PARAM_ID = Animator.StringToHash("ShowBool");
		[SerializeField]
		private GameObject panel;
		[SerializeField]
		private ConversationActionBox[] m_actionBoxArray;
		
		[SerializeField]
		private Animator m_Animator;


		private ConversationData m_currentData;

		private string currentState;
		private readonly float SKIP_MIN_DURATION = 0.3f;
		private bool skipTrigger;

		private float skipLoopTimer;
		private int m_selectedBoxIndex;
		private int m_maxBoxCount;

		private void Awake(){
			if (m_instance == null) {
				m_instance = this;
			}
			InputManager.OnSkipDialogue += SkipTrigger;
			InputManager.OnDialogueOptionAct += actOption;
		}

		private void OnDestroy() {
			InputManager.OnSkipDialogue -= SkipTrigger;
			InputManager.OnDialogueOptionAct -= actOption;
		}


		/// <summary>
		/// Ends on a skip or when Update has advanced skipLoopTimer to maxDuration.
		/// </summary>
		public static IEnumerator SkipLoop (float maxDuration) {
			m_instance.skipTrigger = false;
			m_instance.skipLoopTimer = 0f;
			while (!m_instance.skipTrigger && m_instance.skipLoopTimer < maxDuration) {
				yield return null;
			}
		}

		public void SkipTrigger () {
			if (PlayerInteractivityManager.PlayerInteractivityMode != PlayerInteractivityMode.Conversation)
			{
				return;
			}
			// Skips within 0.3 seconds after SkipLoop resets the timer are ignored.
			if (skipLoopTimer > SKIP_MIN_DURATION) {
				skipTrigger = true;
			}
		}

		void Update () {
			skipLoopTimer += Time.deltaTime;
		}

		private void SelectBox(int index)
		{
			// Deselects the previously selected box before selecting the new one.
			m_actionBoxArray[m_selectedBoxIndex].Diselect();

			m_actionBoxArray[index].Select();

			m_selectedBoxIndex = index;
		}

		public static void StartConversation(ConversationData data, string initState)
		{
			Engine.TransitionCommand(GameStateCommand.StartConversation);

			m_instance.startConversation(data, initState);
		}
		public static void CloseConversationUI()
		{
			m_instance.HideAllActionBoxes();
		}

		public static void EndConversation()
		{
			Engine.TransitionCommand(GameStateCommand.PlayMode);

			Engine.SetActiveCamera(Engine.GetPlayerCamera());

			Engine.SetTouchEnabled(true);
		}

		private void startConversation (ConversationData data, string initState) {
			// The struct is copied, but its dictionaries and delegates are references shared with
			// the caller.
			m_currentData = data;

			currentState = initState;
			
			Engine.SetTouchEnabled(false);

			StartCoroutine(Init());
		}

		private void actOption(ConversationActionBox.ActionBoxId boxID)
		{
			for (int i = 0; i < m_actionBoxArray.Length; i++)
			{
				ConversationActionBox actionBox = m_actionBoxArray[i];
				// Only active boxes respond, and the first one with a matching number wins.
				if (actionBox.gameObject.activeSelf && actionBox.ActionBoxIdNumber == (int)boxID)
				{
					actionBox.Act();
					break;
				}
			}
		}

		private IEnumerator Init () {
			m_maxBoxCount = 0;
			foreach (ConversationActionBox actionBox in m_actionBoxArray) {
				
				// Declared inside the loop, so each callback below captures its own key; e.g.
				// state "A" and box 1 give "A1".
				string currentDictionaryKey = currentState + actionBox.ActionBoxIdNumber.ToString();

				FLAG_STATE_ID _conditionState = FLAG_STATE_ID.ALWAYS;
				if (m_currentData.conditionStateMachine != null && m_currentData.conditionStateMachine.ContainsKey(currentDictionaryKey)) {
					_conditionState = m_currentData.conditionStateMachine[currentDictionaryKey];
				}

				FLAG_STATE_ID _actionState = FLAG_STATE_ID.NULL;
				if (m_currentData.actionStateMachine != null && m_currentData.actionStateMachine.ContainsKey(currentDictionaryKey)) {
					_actionState = m_currentData.actionStateMachine[currentDictionaryKey];
				}
				
				Action _action = null;
				if (m_currentData.realActionStateMachine != null && m_currentData.realActionStateMachine.ContainsKey(currentDictionaryKey))
				{
					_action = m_currentData.realActionStateMachine[currentDictionaryKey];
				}
				else if(m_currentData.defualtResponseAction != null)
				{
					// The fallback passes the box key to the single default handler when no action
					// is mapped for that key.
					_action = () => m_currentData.defualtResponseAction(currentDictionaryKey);
				}

				// Counts the boxes whose Init returned true.
				m_maxBoxCount += (actionBox.Init(() =>{
						// Applies the box's action flag when it is chosen; NULL is passed when no
						// flag is mapped for the key.
						Engine.GetGameObjectsState().SetState(_actionState);
						if (_action != null)
						{
							_action();
						}
						StartCoroutine(Response(currentDictionaryKey));
						HideAllActionBoxes();
					}, m_currentData.dialoguePrefix, _conditionState, currentDictionaryKey)) ? 1 : 0;
			}
			SelectBox(0);
			m_Animator.SetBool(SHOW_BOOL_ANIM_PARAM_ID, true);
			yield return null;
		}

		private void HideAllActionBoxes()
		{
			m_Animator.SetBool(SHOW_BOOL_ANIM_PARAM_ID, false);

		}
		
		private IEnumerator Response (string stateBox) {

			// Throws KeyNotFoundException if the chosen key has no entry; AddConversationChoices
			// maps each given choice to EXIT.
			currentState = m_currentData.conversationStateMachine[stateBox];
			if (currentState != ConversationState.EXIT) {
				yield return StartCoroutine(Init());
				Engine.SetTouchEnabled(true);
			} 
			else {
				Exit();
			}
	
		}

		private void Exit() {
			
		}
	}
}
