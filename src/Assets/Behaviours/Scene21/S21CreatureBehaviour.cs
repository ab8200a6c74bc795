/*
 * Runs the field creature: tapping it moves the player along a path, plays a cinematic camera
 * entry and starts a branching conversation, and using items on it shows dialog lines or, for the
 * hamster, a one-time scripted scene. Start builds the conversation data: the choice ids, the
 * dialog prefix, a table pairing some choices with flag states, and the response handler that
 * forwards chosen states to conversationResponse. Other scene behaviours call DontTouchReplicas
 * and AboutFabrics so that their lines appear at the creature's dialog pivot. The hamster scene
 * sets the flag that the fabrics behaviour reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brisatec.Conversation;
using Brisatec;

/**
 * Es el comportamiento de la criatura del campo
 */
[AddComponentMenu("Behaviours/S21-Village/S21CreatureBehaviour")]
public class S21CreatureBehaviour : InteractiveObjectBehaviour {

	public CinematicCameraController cccConversationEnter;
	public CinematicCameraController cccConversationBackYardEnter;
	public CharacterMotionController pathConversation;
	public Transform creatureDialogPivot;
	public ColliderEnableBehaviour backYardColliderEnableBehaviour;

	/// <summary>
	/// Built in Start. Only B2, B3 and C3 have entries, each paired with the flag state given to
	/// the conversation as its condition table.
	/// </summary>
	Dictionary<string, FLAG_STATE_ID> conditionStateMachine;

	[SerializeField]
	private S21CreatureConversationExitBehaviour conversationResponse;

	ConversationData conversationData=new ConversationData();

	void Start(){
		conversationData.AddConversationChoices(new string[] {"A1","B1","B2","B3","C1","C2","C3","D1","D2","D3","E1","E2"});

		conditionStateMachine=new Dictionary<string,FLAG_STATE_ID>();
		conditionStateMachine.Add("B2",FLAG_STATE_ID.S21_CONVERSATION_B1_DONE);
		conditionStateMachine.Add("B3",FLAG_STATE_ID.S21_CONVERSATION_B2_DONE);
		conditionStateMachine.Add("C3",FLAG_STATE_ID.S21_CONVERSATION_HAMSTER_BOX_ENABLED);

		conversationData.dialoguePrefix="DC21_CREATURE_";
		conversationData.conditionStateMachine=conditionStateMachine;
		// Every chosen response goes through ConversationResponse to the exit behaviour, which
		// receives the state string.
		conversationData.defualtResponseAction=ConversationResponse; 
	}

	public void DontTouchReplicas() {
		Engine.GetDialogBallon().Pop("D21_SOLM_MOUNTAIN_REPLICAS", creatureDialogPivot);
	}

	public void AboutFabrics() {
		Engine.GetDialogBallon().Pop("D21_SOLM_FABRICS", creatureDialogPivot);
	}

	public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem) {
		if(selectedItem == INVENTORY_ITEM.HAMSTER) {
			// Once the hamster has been given, showing it again only clears the selection and
			// plays a short line.
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_GIVEN_TO_SOLM)){
				Engine.GetInventory().ResetSelectedItem();
				Engine.GetDialogBallon().Pop("D21_SOLM_SHOW_HAMSTER_AGAIN", creatureDialogPivot);
			}else {
				StartCoroutine(ShowHamsterToSolm());
			}
		}else if(selectedItem == INVENTORY_ITEM.RED_FABRIC){
			Engine.GetInventory().ResetSelectedItem();
			Engine.GetDialogBallon().Pop("D21_SOLM_SHOW_RED_FABRIC", creatureDialogPivot);
		}else{
			// Any other item is rejected. The rejection coroutine is started without being
			// awaited.
			StartCoroutine(Engine.GetInventory().RejectSelectedItem());
		}
	}

	private IEnumerator ShowHamsterToSolm() {
		Engine.SetTouchEnabled(false);
		Engine.GetInventory().ResetSelectedItem();
		Engine.GetCameraManager().CinematicMaskOpen();
		// Pop returns how long the line stays up. Waiting for that time makes each line follow the
		// previous one in order.
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_SOLM_SHOW_HAMSTER_1", creatureDialogPivot));
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_SOLM_SHOW_HAMSTER_2", creatureDialogPivot, false));
		// The longer hamster lines play only if the hamster has not been talked about in the
		// conversation.
		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_TALKED_ABOUT_HAMSTER)) {
			yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_SOLM_SHOW_HAMSTER_5", creatureDialogPivot, false));
			yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_CONV_HAMSTER_OTHER_2_3", creatureDialogPivot, false));
			yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_CONV_HAMSTER_OTHER_2_4", creatureDialogPivot, false));
			yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_CONV_HAMSTER_OTHER_2_5", creatureDialogPivot, false));
			yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_CONV_HAMSTER_OTHER_2_6", creatureDialogPivot, false));
			yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_CONV_HAMSTER_OTHER_2_7", creatureDialogPivot, false));
			yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_CONV_HAMSTER_OTHER_2_8", creatureDialogPivot, false));
		}
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_SOLM_SHOW_HAMSTER_3", creatureDialogPivot, false));
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D21_SOLM_SHOW_HAMSTER_4", creatureDialogPivot, false));
		Engine.GetDialogBallon().Hide();

		//Consigo el logro
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CATH_HAMSTER);

		//Desactivo la conversación del hamster
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_CONVERSATION_HAMSTER_BOX_ENABLED);

		// From now on, hamster use takes the short branch above and the fabrics can be taken.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_HAMSTER_GIVEN_TO_SOLM);
		// The game is saved before touch is turned back on, so the given hamster and the
		// achievement are stored before the player can act.
		IOManager.SaveGame();
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	public override void Behave() {
        Engine.SetTouchEnabled(false);
		StartCoroutine(StartConversationCoroutine());
    }
	
	private IEnumerator StartConversationCoroutine() {
		Engine.GetCameraManager().CinematicMaskOpen();
		// In the back yard, the camera move and the walk start together and only the camera
		// duration is awaited. The back yard collider behaviour then runs, and the flag is cleared
		// so the next talk takes the other branch.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CAMERA_BACK_YARD_LOCATION)) {
			Engine.GetCharacterMotor().Move(pathConversation);
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccConversationBackYardEnter);
			yield return new WaitForSeconds(cccConversationBackYardEnter.duration);
			backYardColliderEnableBehaviour.Behave();
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_CAMERA_BACK_YARD_LOCATION);
		}else {
			// Move returns the walk time, and the camera starts halfway through it. For example, a
			// 4 second walk starts the camera after 2 seconds.
			yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathConversation) / 2);
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccConversationEnter);
			yield return new WaitForSeconds(cccConversationEnter.duration);
		}
		Engine.GetCameraManager().CinematicMaskClose();

        // Until the first part of the conversation is done, the B1 and B2 flags are reset on each
        // start so the B2 and B3 choices paired with them begin from scratch and the talk opens at
        // state A. After that it opens at state C.
        if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CONVERSATION_PART_1_DONE)){
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_CONVERSATION_B1_DONE);
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_CONVERSATION_B2_DONE);
			StartConversation("A");
		}else {
			StartConversation("C");
		}
	}

	public void StartConversation(string state){
		ConversationManager.StartConversation(conversationData,state);
	}

	private void ConversationResponse(string state){
        conversationResponse.StartCoroutine(state);
	}
}
