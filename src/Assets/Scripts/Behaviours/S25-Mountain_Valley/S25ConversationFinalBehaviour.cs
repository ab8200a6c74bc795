/*
 * Plays the reply for each choice of the conversation with the mountain creature.
 * S25MountainCreatureBehaviour starts these coroutines by name, so A1 to D3 must keep the names of
 * the choice ids it registers. Each reply shows its lines through Mii and Mool, waiting for each
 * to be dismissed, then hides the balloon and may set progress flags. It finishes by either
 * restarting a group of choices through moolBehaviour.StartConversation or running
 * EndConversation.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Behaviours/S25-Mountain Valley/S25ConversationFinalBehaviour")]
public class S25ConversationFinalBehaviour : MonoBehaviour
{
	public S25MountainCreatureBehaviour moolBehaviour = null;
	public Transform moolDialogPivot = null;
	public CinematicCameraController cccConversationEnd = null;

	#region conversation dialogs

	// Dialogs and logic that is handled for each conversation possibility.

	// To dismiss dialog..
	private IEnumerator Mii(string dialogueId)
    {
		// Pops the line with no pivot and waits in SkipLoop on the balloon's return value; Mool
		// does the same at moolDialogPivot.
		yield return StartCoroutine(Brisatec.Conversation.ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId, false)));
	}

	// To dismiss dialog..
	private IEnumerator Mool(string dialogueId)
    {
        yield return StartCoroutine(Brisatec.Conversation.ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId, moolDialogPivot, false)));
	}

	private IEnumerator A1()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_A1_R_MII_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_A1_R_MOOL_1_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_A1_R_MOOL_1_2"));

        Engine.GetDialogBallon().Hide();

        // The creature's condition map keys choice A2 to this flag, and the creature's Behave
        // clears it before each new conversation.
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_A1_DONE);
		moolBehaviour.StartConversation("A");	// Loop conversation.
	}

	private IEnumerator A2()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_A2_R_MII_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_A2_R_MOOL_1_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_A2_R_MOOL_1_2"));

        Engine.GetDialogBallon().Hide();

        moolBehaviour.StartConversation("B");
	}

	private IEnumerator B1()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_B1_R_MII_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_B1_R_MOOL_1_1"));

		// The second creature line plays only the first time B1 is chosen, because the flag is set
		// just after.
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_B1_DONE))
			yield return StartCoroutine(Mool("DC25_MOOL_B1_R_MOOL_1_2"));
		
		Engine.GetDialogBallon().Hide();

		// In the creature's condition map, B2 is keyed to this flag and B3 to the flag B2 sets,
		// which chains the B choices in order.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_B1_DONE);
        moolBehaviour.StartConversation("B");	// Loop conversation.
	}

	private IEnumerator B2()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_B2_R_MII_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_B2_R_MOOL_1"));

        Engine.GetDialogBallon().Hide();

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_B2_DONE);
        moolBehaviour.StartConversation("B");
	}
	
	private IEnumerator B3()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_B3_R_MII_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_B3_R_MOOL_1"));

        Engine.GetDialogBallon().Hide();

        // Adds the task, marks B3 done and saves. With B3 done, the creature's Behave opens group
        // C from then on.
        Engine.GetTaskManager().AddTask(TASK.LEVEL3_FIND_ROKM);

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_MOOL_CONVERSATION_B3_DONE);

        IOManager.SaveGame();
        
        // Started, not awaited, so this reply finishes while the closing cinematic runs.
        StartCoroutine(EndConversation());
	}

	private IEnumerator C1()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_C1_R_MII_1"));
		yield return StartCoroutine(Mool("DC25_MOOL_C1_R_MOOL_1"));
		
		Engine.GetDialogBallon().Hide();
		
		moolBehaviour.StartConversation("D");
	}

	private IEnumerator D1()
	{
		// There are two different exchanges depending on whether the S28 trust constellation flag
		// is set.
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED))
        {
    		yield return StartCoroutine(Mii("DC25_MOOL_D1_R1_MII_1"));
    		yield return StartCoroutine(Mool("DC25_MOOL_D1_R1_MOOL_1_1"));
    		yield return StartCoroutine(Mool("DC25_MOOL_D1_R1_MOOL_1_2"));
        }
        else
        {
            yield return StartCoroutine(Mool("DC25_MOOL_D1_R2_MOOL_1_1"));
            yield return StartCoroutine(Mool("DC25_MOOL_D1_R2_MOOL_1_2"));
        }
		
		Engine.GetDialogBallon().Hide();
		
		moolBehaviour.StartConversation("D");
	}
	
	private IEnumerator D2()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_D2_R_MII_1"));
		
		Engine.GetDialogBallon().Hide();
		
		StartCoroutine(EndConversation());
	}
	
	private IEnumerator D3()
	{
		yield return StartCoroutine(Mii("DC25_MOOL_D3_R_MII_1"));

		// Before the sweater is taken, this sets and saves the flag that MakeAndGetSweater
		// requires before it accepts the threads.
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S25_SWEATER_TAKEN))
        {
            yield return StartCoroutine(Mool("DC25_MOOL_D3_R1_MOOL_1_1"));
            yield return StartCoroutine(Mool("DC25_MOOL_D3_R1_MOOL_1_2"));

            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_CONVERSATION_COLD_DONE);
            IOManager.SaveGame();
        }
		else
			yield return StartCoroutine(Mool("DC25_MOOL_D3_R2_MOOL_1"));
		
		Engine.GetDialogBallon().Hide();
		
		moolBehaviour.StartConversation("D");
	}

    private IEnumerator EndConversation()
    {
        // Ends the conversation first, then plays the closing cinematic, and only after its full
        // duration restores the player camera and touch.
        Brisatec.Conversation.ConversationManager.EndConversation();

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccConversationEnd);
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
        Engine.SetActiveCamera(Engine.GetPlayerCamera());
        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
    }
	#endregion
}
