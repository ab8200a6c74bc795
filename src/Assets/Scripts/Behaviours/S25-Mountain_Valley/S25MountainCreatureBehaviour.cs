/*
 * Handles taps and items on the mountain creature. Start registers nine conversation choices, a
 * map from choices to the flags they are keyed to, and ConversationResponse as the reply handler.
 * That handler starts the S25ConversationFinalBehaviour coroutine named by the chosen id. Behave
 * picks which group of choices to open after a camera cinematic. Giving the threads, once the cold
 * conversation is done, runs a long cinematic using S25DoorBehaviour's door timings and ends with
 * the sweater in the inventory.
 */
using System.Collections;
using System.Collections.Generic;
using Brisatec.UI;
using UnityEngine;

[AddComponentMenu("Behaviours/S25-Mountain Valley/S25MountainCreatureBehaviour")]
public class S25MountainCreatureBehaviour : InteractiveObjectBehaviour 
{
    public CinematicCameraController cccConversation = null;
    public CinematicCameraController cccExitConversation = null;
	public S25DoorBehaviour doorBehaviour = null;
	public Transform creatureDialogPivot = null;


	public AudioClip takeSweaterAudioClip = null;
	
	private Dictionary<string, FLAG_STATE_ID> conditionStateMachine = null;
	private Brisatec.Conversation.ConversationData conversationData;
	[SerializeField]
	private S25ConversationFinalBehaviour conversationResponse = null;

	private void Start()
	{
		// Each id must match a coroutine name on S25ConversationFinalBehaviour, since
		// ConversationResponse starts that coroutine by name.
		conversationData.AddConversationChoices(new string[] {	"A1",
            "A2", 
            "B1",
            "B2",
            "B3",
            "C1",
            "D1",
            "D2",
            "D3"} );


        conditionStateMachine = new Dictionary<string, FLAG_STATE_ID>();
        // A2, B2 and B3 are keyed to the flags set by the A1, B1 and B2 replies, and D3 to
        // S25_CONVERSATION_COLD_APPEAR. The other five choices have no entry.
        conditionStateMachine.Add("A2", FLAG_STATE_ID.S25_MOOL_CONVERSATION_A1_DONE );
        conditionStateMachine.Add("B2", FLAG_STATE_ID.S25_MOOL_CONVERSATION_B1_DONE );
        conditionStateMachine.Add("B3", FLAG_STATE_ID.S25_MOOL_CONVERSATION_B2_DONE );
        conditionStateMachine.Add("D3", FLAG_STATE_ID.S25_CONVERSATION_COLD_APPEAR );

		conversationData.dialoguePrefix = "DC25_MOOL_";
		conversationData.conditionStateMachine = conditionStateMachine;
		conversationData.defualtResponseAction = ConversationResponse;
	}

	private void ExitConversation()
    {
        Engine.SetActiveCamera(Engine.GetPlayerCamera());
        Engine.SetTouchEnabled(true);
    }
	
	//Response to the conversation selection should modify the state.
	private void ConversationResponse(string state)
	{
		// MonoBehaviour.StartCoroutine(string) looks up a method of that name on
		// conversationResponse and runs it there, so choosing "B1" runs its B1 reply.
		conversationResponse.StartCoroutine(state);
	}
	
	public override void Behave()
	{
		Engine.SetTouchEnabled(false);

        // Either the trust constellation or a finished B3 skips straight to group C.
        if ( Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED) ||
             Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_B3_DONE) )
        {
            StartCoroutine(StartConversationCinematic("C"));
        }
        else
        {
            // Clears the flags that A2, B2 and B3 are keyed to, including the one B1 checks for
            // its extra line, so the early exchanges start over each time.
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_A1_DONE);
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_B1_DONE);
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_B2_DONE);

			StartCoroutine(StartConversationCinematic("A"));
		}
	}
	
	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		// Only threads and the sweater are handled; any other item leaves touch as it was.
		if ( selectedItem == INVENTORY_ITEM.THREADS )
		{
			Engine.SetTouchEnabled(false);
			StartCoroutine(MakeAndGetSweater());
			return;
		}
		
		if ( selectedItem == INVENTORY_ITEM.SWEATER )
		{
			Engine.SetTouchEnabled(false);
			StartCoroutine(RejectSweater());
			return;
		}
	}
	
	private IEnumerator RejectSweater()
	{
        yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());

        Engine.GetDialogBallon().Pop("D25_GIVE_SWEATER_TO_MOOL", creatureDialogPivot, true);

		Engine.SetTouchEnabled(true);
	}
	
	private IEnumerator MakeAndGetSweater()
	{
		// The cold flag is set by the D3 reply. Without it the threads are handed back and touch
		// is unlocked here.
		if ( !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S25_CONVERSATION_COLD_DONE) )
		{
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
			Engine.GetDialogBallon().Pop("D25_CREATURE_REJECT_THREADS", creatureDialogPivot, true);
			Engine.SetTouchEnabled(true);
			yield break;
		}

		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.THREADS);

		// Cinematics
		// =======================

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccConversation);
		
		Engine.GetDialogBallon().Pop("D25_CREATURE_GET_THREADS", creatureDialogPivot, false);

		yield return new WaitForSeconds(5.0f);
		Engine.GetDialogBallon().Hide();

		// Waits the full 3 seconds for the door going down, and further on for it coming up. The
		// super title shows while the screen is black.
		yield return new WaitForSeconds(doorBehaviour.AnimateDoorDown());
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(SuperTitle.Show("D25_SUPER_1"));
		yield return new WaitForSeconds(2.5f);
        yield return new WaitForSeconds(SuperTitle.Hide());
        Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(doorBehaviour.AnimateDoorUp());
		
		Engine.GetDialogBallon().Pop("D25_CREATURE_GIVE_SWEATER", creatureDialogPivot, false);
		
		yield return new WaitForSeconds(5.0f);
		Engine.GetDialogBallon().Hide();

		WELVEREX_SoundFxManager.PlaySoundFx(takeSweaterAudioClip, 0.7f);
		// AddItem returns how long to wait. The sweater flag and the save come only after the exit
		// cinematic.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.SWEATER));

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccExitConversation);

        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_SWEATER_TAKEN);
        IOManager.SaveGame();
		
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Mountains_TakeSweater);

        Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
	}
	
	private IEnumerator StartConversationCinematic(string state)
	{
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccConversation);
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
        Engine.GetCameraManager().CinematicMaskClose();
		
		// Opens the conversation only after the mask is closed.
		StartConversation(state);
	}

	public void StartConversation(string state)
	{
		Brisatec.Conversation.ConversationManager.StartConversation(conversationData, state);
	}
}
