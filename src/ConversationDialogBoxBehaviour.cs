/*
 * Drives one selectable answer box in a conversation. SetState decides whether the box appears.
 * Behave, when unlocked, disables touch, locks this box and its siblings in cdBoxBehaviour, and
 * runs SequentialBehave. That coroutine hides the siblings, sets the action flag, hides this box
 * and starts conversationSystem.Response with the box's state key.
 */
using UnityEngine;
using System.Collections;

public class ConversationDialogBoxBehaviour : InteractiveObjectBehaviour {
	public enum CONVERSATION_DIALOGUE_BOX {BOX_1 = 1, BOX_2 = 2, BOX_3 = 3};
	public CONVERSATION_DIALOGUE_BOX conversationDialogueBox;

	public TextMesh 			_textMesh;
	public ConversationSystem 	conversationSystem;

 	public GameObject dialogueBoxObject;
	public AnimationClip dialogueBoxIntroAnimationClip;
	public AnimationClip dialogueBoxSelectAnimationClip;

	[SerializeField]
	GameObject selectPointer;
	public ConversationDialogBoxBehaviour[]cdBoxBehaviour;

	string 			boxState;
	bool 			boxIsNull;
	float 			delay;
	FLAG_STATE_ID 	actionState;
	bool			behaveIsDone;

	public void Select() {
		selectPointer.SetActive(true);
		for (int i =0 ; i < cdBoxBehaviour.Length; i++)
		{
			cdBoxBehaviour[i].Diselect();
		}
	}
	public void Diselect() {
		selectPointer.SetActive(false);
	}
	public void SetState(string conversationState, FLAG_STATE_ID condition, FLAG_STATE_ID action) {
		// Appends the box number to the state: state "A" on BOX_2 gives "A2", which is combined
		// with dialoguePrefix to form the lookup key.
		boxState = conversationState + ((int)conversationDialogueBox).ToString();
		actionState = action;
		// The box shows only when its translation is not the literal "NULL" and the condition flag
		// is set. Only then is it unlocked, and its text comes from the same key with "_BOX"
		// appended.
		if (Language.T(conversationSystem.dialoguePrefix + boxState) != "NULL" && Engine.GetGameObjectsState().GetState(condition))
		{
			boxIsNull = false;
			_textMesh.text = Language.T(conversationSystem.dialoguePrefix + boxState + "_BOX");
			AnimationManager.PlayAnimation(dialogueBoxObject, dialogueBoxIntroAnimationClip.name);
			UnlockBehaviour();
		}
		else
		{
			boxIsNull = true;
			_textMesh.text = string.Empty;
		}
	}
	public override void Behave() {
		if (behaveIsDone == true)
		{
			Engine.SetTouchEnabled(false);
			LocakAllDialogueBoxesBehaviours();
			StartCoroutine(SequentialBehave());
		}
	}
	public void LockBehaviour() { behaveIsDone = false; }
	public void UnlockBehaviour() { behaveIsDone = true; }
	void LocakAllDialogueBoxesBehaviours() {
		LockBehaviour();
		foreach (ConversationDialogBoxBehaviour cdbb in cdBoxBehaviour)
		{
			cdbb.LockBehaviour();
		}
	}

	IEnumerator SequentialBehave() {
		AnimationManager.PlayAnimation(dialogueBoxObject, dialogueBoxSelectAnimationClip.name);

		// Siblings hide one after another with halving gaps of 0.1, 0.05 and 0.025 seconds.
		delay = 0.1f;
		foreach (ConversationDialogBoxBehaviour cdbb in cdBoxBehaviour)
		{
			cdbb.Hide();
			yield return new WaitForSeconds(delay);
			delay /=2;
		}
		yield return new WaitForSeconds(0.5f);
		Engine.GetGameObjectsState().SetState(actionState);
		yield return new WaitForSeconds(0.1f);
		Hide();
		StartCoroutine(conversationSystem.Response(boxState));
	}
	public void Hide() {
		if (!boxIsNull)
		{
			AnimationManager.PlayAnimation(dialogueBoxObject, dialogueBoxIntroAnimationClip.name, true);
		}
	}
}
