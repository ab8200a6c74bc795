/*
 * Holds the creature's replies to each conversation choice, one coroutine per choice name.
 * S28CreatureBehaviour starts them by name. Each reply plays a Mii line and a Rokm line, awaiting
 * each one through ConversationManager.SkipLoop. It then either reopens the conversation at
 * another state or leaves through ConversationExit. Choice A1 leads to B, B1 and B2 lead back to
 * A, B3 moves on to C, and C1 and C2 return to C. A2 and C3 exit. B3, C1 and C3 also set story
 * flags and save, which changes where the next conversation begins.
 */
using UnityEngine;
using System.Collections;
using Brisatec;

[AddComponentMenu("Behaviours/S28-Volcano Cave/S28CreatureConversationExitBehaviour")]
public class S28CreatureConversationExitBehaviour : MonoBehaviour
{
	public S28CreatureBehaviour creatureBehaviour = null;

	public Transform creatureDialoguePivot = null;

	public CinematicCameraController cccConversationExit = null;

	/// <summary>
	/// Pop's returned float goes to SkipLoop, and the caller yields on this coroutine, so the lines
	/// play one after another. Mii balloons are popped with no pivot.
	/// </summary>
	IEnumerator Mii(string dialogueId)
	{
		yield return StartCoroutine(Brisatec.Conversation.ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId, false)));
	}

	/// <summary>
	/// Like Mii, but the balloon is anchored at creatureDialoguePivot.
	/// </summary>
	IEnumerator Rokm(string dialogueId)
	{
		yield return StartCoroutine(Brisatec.Conversation.ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId, creatureDialoguePivot, false)));
	}

	IEnumerator A1()
    {
		yield return StartCoroutine(Mii("DC28_A1"));
		yield return StartCoroutine(Rokm("DC28_A1_R"));
        Engine.GetDialogBallon().Hide();

        creatureBehaviour.StartConversation("B");
	}

	/// <summary>
	/// The only exit that passes true, so after this choice the creature starts calling for help
	/// again.
	/// </summary>
	IEnumerator A2()
	{
		yield return StartCoroutine(Mii("DC28_A2"));
		yield return StartCoroutine(Rokm("DC28_A2_R"));
		Engine.GetDialogBallon().Hide();

		// EXIT
		StartCoroutine(ConversationExit(true));
    }

    IEnumerator B1()
    {
		yield return StartCoroutine(Mii("DC28_B1"));
		yield return StartCoroutine(Rokm("DC28_B1_R"));
        Engine.GetDialogBallon().Hide();

        creatureBehaviour.StartConversation("A");
    }
    
    IEnumerator B2()
    {
		yield return StartCoroutine(Mii("DC28_B2"));
		yield return StartCoroutine(Rokm("DC28_B2_R"));
        Engine.GetDialogBallon().Hide();
        
        creatureBehaviour.StartConversation("A");
    }

	/// <summary>
	/// Completing this branch ends part one. The task is completed, PART_1_DONE is set and the game
	/// saved before the conversation continues at "C".
	/// </summary>
	IEnumerator B3()
    {
		yield return StartCoroutine(Mii("DC28_B3"));
		yield return StartCoroutine(Rokm("DC28_B3_R"));

		// HERE COMES THE PART 1 DIALOGUES
        yield return StartCoroutine(Rokm("D28_CONV_B3_CREATURE_1"));
        yield return StartCoroutine(Mii("D28_CONV_B3_MII_1_1"));
        yield return StartCoroutine(Mii("D28_CONV_B3_MII_1_2"));
        yield return StartCoroutine(Rokm("D28_CONV_B3_CREATURE_2"));
        yield return StartCoroutine(Mii("D28_CONV_B3_MII_2_1"));
        yield return StartCoroutine(Mii("D28_CONV_B3_MII_2_2"));
		Engine.GetDialogBallon().Hide();
		
		// COMPLETE TASK 1
		Engine.GetTaskManager().CompleteTask(TASK.LEVEL3_FIND_ROKM);

		// S28CreatureBehaviour reads this flag to open later conversations at "C" instead of "A".
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S28_CONVERSATION_PART_1_DONE);

		IOManager.SaveGame();

         creatureBehaviour.StartConversation("C");
    }

    IEnumerator C1()
    {
		yield return StartCoroutine(Mii("DC28_C1"));
		yield return StartCoroutine(Rokm("DC28_C1_R"));

		// HERE COMES THE PART 2 DIALOGUES
		yield return StartCoroutine(Rokm("D28_CONV_C1_CREATURE_1"));
		yield return StartCoroutine(Rokm("D28_CONV_C1_CREATURE_2"));
		Engine.GetDialogBallon().Hide();

		// This is the flag the creature's condition map ties to choice C3.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S28_CONVERSATION_C1_DONE);
		IOManager.SaveGame();

        creatureBehaviour.StartConversation("C");
    }

	IEnumerator C2()
    {
		yield return StartCoroutine(Mii("DC28_C2"));
		yield return StartCoroutine(Rokm("DC28_C2_R"));
		Engine.GetDialogBallon().Hide();

        creatureBehaviour.StartConversation("C");
    }

	IEnumerator C3()
    {
		yield return StartCoroutine(Mii("DC28_C3"));
		yield return StartCoroutine(Rokm("DC28_C3_R"));

		yield return StartCoroutine(Rokm("D28_CONV_C3_CREATURE_1_1"));
		yield return StartCoroutine(Rokm("D28_CONV_C3_CREATURE_1_2"));
		yield return StartCoroutine(Rokm("D28_CONV_C3_CREATURE_1_3"));
		yield return StartCoroutine(Rokm("D28_CONV_C3_CREATURE_1_4"));

		// The longer exchange plays only until the flag below is saved. On later visits C3 goes
		// straight from the creature's lines to MII_3.
		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_CREATURE_SPOKE_ABOUT_VOLCANO_HEART))
		{
			yield return StartCoroutine(Mii("D28_CONV_C3_MII_1"));
			yield return StartCoroutine(Rokm("D28_CONV_C3_CREATURE_2"));
			yield return StartCoroutine(Mii("D28_CONV_C3_MII_2_1"));
			yield return StartCoroutine(Mii("D28_CONV_C3_MII_2_2"));
			yield return StartCoroutine(Rokm("D28_CONV_C3_CREATURE_3_1"));
			yield return StartCoroutine(Rokm("D28_CONV_C3_CREATURE_3_2"));
		}

		yield return StartCoroutine(Mii("D28_CONV_C3_MII_3"));
		Engine.GetDialogBallon().Hide();

		// Runs every time C3 finishes, whether or not the conditional block above ran.
		Engine.GetTaskManager().AddTask(TASK.LEVEL3_FROZE_VOLCANO_HEART);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S28_CREATURE_SPOKE_ABOUT_VOLCANO_HEART);
		IOManager.SaveGame();

		// EXIT
		StartCoroutine(ConversationExit(false));
    }

	/// <summary>
	/// Ends the conversation, plays the exit camera and hands touch back once the camera's total
	/// duration has passed. Touch was turned off in S28CreatureBehaviour.Behave. The help calls
	/// restart only when askFroHelp is true.
	/// </summary>
	IEnumerator ConversationExit(bool askFroHelp)
	{
		Brisatec.Conversation.ConversationManager.EndConversation();

		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccConversationExit);

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		Engine.SetTouchEnabled(true);

		Engine.GetCameraManager().CinematicMaskClose();

		if(askFroHelp)
			creatureBehaviour.StartAskingForHelp();
	}
}
