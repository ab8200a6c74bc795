/*
 * Holds the scripted dialogue steps of the village creature's conversation as coroutines. Each
 * step plays its lines in order through Mii or Solm, and each line waits on
 * ConversationManager.SkipLoop before the next starts. Each step ends by hiding the balloon and
 * then either passes a group letter to creatureBehaviour.StartConversation to offer the next set
 * of choices, or runs ConversationExit to leave. Some steps also set story flags and save the game
 * before moving on, so progress is stored before the next choice appears.
 */
using UnityEngine;
using System.Collections;
using Brisatec;
using Brisatec.Conversation;


[AddComponentMenu("Behaviours/S21-Village/S21CreatureConversationExitBehaviour")]
public class S21CreatureConversationExitBehaviour : MonoBehaviour {
	public S21CreatureBehaviour creatureBehaviour; 
	public Transform creatureDialoguePivot;
	public CinematicCameraController cccConversationExit;
	public Transform playerLocationExit;
	
	/// <summary>
	/// Pops the balloon without a pivot, so it uses the balloon's default placement, and returns
	/// only when SkipLoop finishes with that line.
	/// </summary>
	IEnumerator Mii(string dialogueId){
		yield return StartCoroutine(ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId)));
	}
	
	/// <summary>
	/// Same as Mii, but the balloon is anchored at creatureDialoguePivot.
	/// </summary>
	IEnumerator Solm(string dialogueId){
		yield return StartCoroutine(ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId, creatureDialoguePivot)));
	}
	
	/// <summary>
	/// Leads to group B, and sets no flag and does no save.
	/// </summary>
	IEnumerator A1(){
		yield return StartCoroutine(Mii("DC21_CREATURE_A1"));
		yield return StartCoroutine(Solm("DC21_CREATURE_A1_R"));
		Engine.GetDialogBallon().Hide();
		creatureBehaviour.StartConversation("B");
	}
		
	/// <summary>
	/// Sets S21_CONVERSATION_B1_DONE and saves before group B is offered again, so the flag is
	/// already stored when the next choices are built.
	/// </summary>
	IEnumerator B1(){

		yield return StartCoroutine(Mii("DC21_CREATURE_B1"));
		yield return StartCoroutine(Solm("DC21_CREATURE_B1_R"));
		
		yield return StartCoroutine(Solm("D21_CONV_LOCATION_OTHER_1"));
		yield return StartCoroutine(Mii("D21_CONV_LOCATION_MII_1"));
		yield return StartCoroutine(Solm("D21_CONV_LOCATION_OTHER_2"));
		yield return StartCoroutine(Mii("D21_CONV_LOCATION_MII_2_1"));
		yield return StartCoroutine(Mii("D21_CONV_LOCATION_MII_2_2"));
		yield return StartCoroutine(Solm("D21_CONV_LOCATION_OTHER_3"));
		yield return StartCoroutine(Mii("D21_CONV_LOCATION_MII_3"));
		yield return StartCoroutine(Solm("D21_CONV_LOCATION_OTHER_4"));
		
		Engine.GetDialogBallon().Hide();
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CONVERSATION_B1_DONE);
		IOManager.SaveGame();
		
		creatureBehaviour.StartConversation("B");
	}
	
	/// <summary>
	/// Same pattern as B1, but it records S21_CONVERSATION_B2_DONE.
	/// </summary>
	IEnumerator B2(){
		
		yield return StartCoroutine(Mii("DC21_CREATURE_B2"));
		yield return StartCoroutine(Solm("DC21_CREATURE_B2_R"));
		
		yield return StartCoroutine(Mii("D21_CONV_HABITANTS_MII_1"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_1_1"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_1_2"));
		
		yield return StartCoroutine(Mii("D21_CONV_HABITANTS_MII_2"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_2_1"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_2_2"));
		
		yield return StartCoroutine(Mii("D21_CONV_HABITANTS_MII_3"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_3_1"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_3_2"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_3_3"));
		yield return StartCoroutine(Solm("D21_CONV_HABITANTS_OTHER_3_4"));
		
		Engine.GetDialogBallon().Hide();
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CONVERSATION_B2_DONE);
		IOManager.SaveGame();
		
		creatureBehaviour.StartConversation("B");
	}
	
	/// <summary>
	/// The only step that moves from group B to group C. It sets both the part-one flag and the
	/// village-intro flag, and saves before the switch.
	/// </summary>
	IEnumerator B3(){
		
		yield return StartCoroutine(Mii("DC21_CREATURE_B3"));
		yield return StartCoroutine(Solm("DC21_CREATURE_B3_R"));
		
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_1"));
		yield return StartCoroutine(Solm("D21_CONV_IB_OTHER_1"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_2_1"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_2_2"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_2_3"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_2_4"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_2_5"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_2_6"));
		yield return StartCoroutine(Solm("D21_CONV_IB_OTHER_2_1"));
		yield return StartCoroutine(Solm("D21_CONV_IB_OTHER_2_2"));
		yield return StartCoroutine(Solm("D21_CONV_IB_OTHER_2_3"));
		yield return StartCoroutine(Solm("D21_CONV_IB_OTHER_2_4"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_3"));
		yield return StartCoroutine(Solm("D21_CONV_IB_OTHER_3"));
		yield return StartCoroutine(Mii("D21_CONV_IB_MII_4"));
		
		
		Engine.GetDialogBallon().Hide();
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CONVERSATION_PART_1_DONE);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_VILLAGE_INTRO_DONE);
		IOManager.SaveGame();
		
		creatureBehaviour.StartConversation("C");
	}
	
	/// <summary>
	/// Chain of groups: C1 leads to D, D1 and D2 lead to E, and D3, E1 and E2 all lead back to C.
	/// </summary>
	IEnumerator C1(){
		
		yield return StartCoroutine(Mii("DC21_CREATURE_C1"));
		yield return StartCoroutine(Solm("DC21_CREATURE_C1_R"));
		
		Engine.GetDialogBallon().Hide();
		creatureBehaviour.StartConversation("D");
	}
	
	/// <summary>
	/// Leaves the conversation instead of offering another group. Here StartCoroutine is called
	/// without being awaited, so this step ends at once while the exit runs.
	/// </summary>
	IEnumerator C2(){
		
		yield return StartCoroutine(Mii("DC21_CREATURE_C2"));
		yield return StartCoroutine(Solm("DC21_CREATURE_C2_R"));
		
		Engine.GetDialogBallon().Hide();
		StartCoroutine(ConversationExit());
	}
	
	/// <summary>
	/// Branches on S21_HAMSTER_TAKEN. If it is set, two short lines play and the conversation
	/// exits. If it is not set, the long hamster talk plays, S21_TALKED_ABOUT_HAMSTER is set and
	/// saved, and group C is offered again.
	/// </summary>
	IEnumerator C3(){
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_TAKEN)){
			yield return StartCoroutine(Mii("D21_CONV_HAMSTER_2_MII_1"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_2_OTHER_1"));
			
			Engine.GetDialogBallon().Hide();
			StartCoroutine(ConversationExit());
			
		}
		else{
			yield return StartCoroutine(Mii("DC21_CREATURE_C3"));
			yield return StartCoroutine(Solm("DC21_CREATURE_C3_R"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_1_1"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_1_2"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_1_3"));
			
			yield return StartCoroutine(Mii("D21_CONV_HAMSTER_MII_1"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_1"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_2"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_3"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_4"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_5"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_6"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_7"));
			yield return StartCoroutine(Solm("D21_CONV_HAMSTER_OTHER_2_8"));
			
			yield return StartCoroutine(Mii("D21_CONV_HAMSTER_MII_2"));
			
			Engine.GetDialogBallon().Hide();
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_TALKED_ABOUT_HAMSTER);
			IOManager.SaveGame();
			
			creatureBehaviour.StartConversation("C");
		}
	}
	
	IEnumerator D1(){
		yield return StartCoroutine(Mii("DC21_CREATURE_D1"));
		yield return StartCoroutine(Solm("DC21_CREATURE_D1_R"));
		
		Engine.GetDialogBallon().Hide();
		creatureBehaviour.StartConversation("E");
	}
	
	IEnumerator D2(){
		yield return StartCoroutine(Mii("DC21_CREATURE_D2"));
		yield return StartCoroutine(Solm("DC21_CREATURE_D2_R"));
		
		Engine.GetDialogBallon().Hide();
		creatureBehaviour.StartConversation("E");
		
	}
	
	IEnumerator D3(){
		
		yield return StartCoroutine(Mii("DC21_CREATURE_D3"));
		yield return StartCoroutine(Solm("DC21_CREATURE_D3_R"));
		
		Engine.GetDialogBallon().Hide();
		creatureBehaviour.StartConversation("C");
	}
	
	IEnumerator E1(){
		
		yield return StartCoroutine(Mii("DC21_CREATURE_E1"));
		yield return StartCoroutine(Solm("DC21_CREATURE_E1_R"));
		
		Engine.GetDialogBallon().Hide();
		creatureBehaviour.StartConversation("C");
		
	}
		
	IEnumerator E2(){
		
		yield return StartCoroutine(Mii("DC21_CREATURE_E2"));
		yield return StartCoroutine(Solm("DC21_CREATURE_E2_R"));
		
		Engine.GetDialogBallon().Hide();
		creatureBehaviour.StartConversation("C");
	}
	
	/// <summary>
	/// The conversation is ended first. The camera jump and the player teleport then both happen
	/// while the screen is black, so neither cut is seen.
	/// </summary>
	IEnumerator ConversationExit(){
		ConversationManager.EndConversation();
		Engine.GetCameraManager().CinematicMaskOpen();
		// FadeInBlack returns how long the fade takes, so the wait ends exactly when the screen is
		// fully black.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		
		// Only the first entry of cccConversationExit.cameraLocations is used. The camera is
		// placed there without playing the animation.
		yield return  StartCoroutine(Engine.GetCameraManager().Locate(cccConversationExit.cameraLocations[0].location));
		Engine.GetCharacterMotor().Locate(playerLocationExit);
		
		// This short pause lets the new camera and player placement settle before the fade reveals
		// them.
		yield return new WaitForSeconds(0.1f);
		Engine.GetCameraManager().FadeOutBlack();
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
