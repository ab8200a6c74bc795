using UnityEngine;
using System.Collections;

/// <summary>
/// This class handles dialog and camera actions for
/// the different replies of the final conversation
/// </summary>
public class S20ConversationFinalBehaviour : MonoBehaviour 
{
	#region Inspector

	/// <summary>
	/// The conversation between Mii and the Elder
	/// </summary>
	public S20Conversation conversation;

	/// <summary>
	/// The teleportation behaviour of S20.
	/// When finished the conversation, the 
	/// Mii is teleportated to the world outside 
	/// the fish
	/// </summary>
	public S20TeleportationBehaviour teleportationBehaviour;
	
	/// <summary>
	/// The dialog pivot forming a line from 
	/// the Old Minim
	/// </summary>
	public Transform elderDialoguePivot;

	/// <summary>
	/// The view camera.
	/// </summary>
	public Camera viewCamera;

	/// <summary>
	/// The camera earthquake animation clip.
	/// </summary>
	public AnimationClip cameraEarthquakeAnimationClip;

	/// <summary>
	/// The camera earthquake audio layer.
	/// </summary>
	public WELVEREX_AudioLayer cameraEarthquakeAudioLayer;

	#endregion

	#region Conversation

	/// <summary>
	/// Play the dialogue for Mii
	/// </summary>
	/// <param name="dialogueId">Dialogue identifier</param>
	IEnumerator Mii(string dialogueId)
	{
		yield return StartCoroutine(Brisatec.Conversation.ConversationManager.SkipLoop(
			Engine.GetDialogBallon().Pop(dialogueId, viewCamera, false)));
	}

	/// <summary>
	/// Play the dialogue for The Elder
	/// </summary>
	/// <returns>The next dialogue.</returns>
	/// <param name="dialogueId">Dialogue identifier.</param>
	IEnumerator Elder(string dialogueId)
	{
		yield return StartCoroutine(Brisatec.Conversation.ConversationManager.SkipLoop(
			Engine.GetDialogBallon().Pop(dialogueId, elderDialoguePivot, viewCamera, false)));
	}

	/// <summary>
	/// The A1.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator A1()
	{
		yield return StartCoroutine(Mii("DC20_A1_R_MII_1"));
		
		yield return StartCoroutine(Elder("DC20_A1_R_ELDER_1_1"));

		yield return StartCoroutine(Elder("DC20_A1_R_ELDER_1_2"));

		Engine.GetDialogBallon().Hide();

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S20_CONVERSATION_A1_DONE);

		conversation.StartConversation("A");
	}

	/// <summary>
	/// The A2.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator A2()
	{
		yield return StartCoroutine(Mii("DC20_A2_R_MII_1"));
		
		yield return StartCoroutine(Elder("DC20_A2_R_ELDER_1_1"));

		yield return StartCoroutine(Elder("DC20_A2_R_ELDER_1_2"));
		
		yield return StartCoroutine(Elder("DC20_A2_R_ELDER_1_3"));
		
		Engine.GetDialogBallon().Hide();

		conversation.StartConversation("B");
	}

	/// <summary>
	/// The B1.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator B1()
	{
		yield return StartCoroutine(Mii("DC20_B1_R_MII_1"));
		
		yield return StartCoroutine(Elder("DC20_B1_R_ELDER_1"));
		
		yield return StartCoroutine(Mii("DC20_B1_R_MII_2"));
		
		yield return StartCoroutine(Elder("DC20_B1_R_ELDER_2"));
		
		yield return StartCoroutine(Elder("DC20_B1B2_R_ELDER_1"));

		Engine.GetDialogBallon().Hide();

		conversation.StartConversation("C");
	}

	/// <summary>
	/// The B2.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator B2()
	{
		yield return StartCoroutine(Mii("DC20_B2_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_B2_R_ELDER_1_1"));
		
		yield return StartCoroutine(Elder("DC20_B2_R_ELDER_1_2"));
		
		yield return StartCoroutine(Mii("DC20_B2_R_MII_2_1"));

		yield return StartCoroutine(Mii("DC20_B2_R_MII_2_2"));
		
		yield return StartCoroutine(Elder("DC20_B2_R_ELDER_2_3"));
		
		yield return StartCoroutine(Elder("DC20_B1B2_R_ELDER_1"));

		Engine.GetDialogBallon().Hide();

		conversation.StartConversation("C");
	}

	/// <summary>
	/// The C1.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator C1()
	{
		yield return StartCoroutine(Mii("DC20_C1_R_MII_1"));
		
		yield return StartCoroutine(Elder("DC20_C1_R_ELDER_1"));
		
		yield return StartCoroutine(Elder("DC20_C1C2C3_R_ELDER_1"));
		
		yield return StartCoroutine(Elder("DC20_C1C2C3_R_ELDER_2"));

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("D");
	}
	
	/// <summary>
	/// The C2.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator C2()
	{
		yield return StartCoroutine(Mii("DC20_C2_R_MII_1"));
		
		yield return StartCoroutine(Elder("DC20_C2_R_ELDER_1_1"));
		
		yield return StartCoroutine(Elder("DC20_C2_R_ELDER_1_2"));
		
		yield return StartCoroutine(Elder("DC20_C2_R_ELDER_1_3"));
		
		yield return StartCoroutine(Elder("DC20_C2_R_ELDER_1_4"));
		
		yield return StartCoroutine(Elder("DC20_C2_R_ELDER_1_5"));
		
		yield return StartCoroutine(Elder("DC20_C1C2C3_R_ELDER_1"));
		
		yield return StartCoroutine(Elder("DC20_C1C2C3_R_ELDER_2"));

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("D");
	}

	/// <summary>
	/// The C3.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator C3()
	{
		yield return StartCoroutine(Mii("DC20_C3_R_MII_1_1"));

		yield return StartCoroutine(Mii("DC20_C3_R_MII_1_2"));

		yield return StartCoroutine(Mii("DC20_C3_R_MII_1_3"));

		yield return StartCoroutine(Mii("DC20_C3_R_MII_1_4"));
		
		yield return StartCoroutine(Elder("DC20_C3_R_ELDER_1_1"));

		yield return StartCoroutine(Elder("DC20_C3_R_ELDER_1_2"));

		yield return StartCoroutine(Mii("DC20_C3_R_MII_2"));

		yield return StartCoroutine(Elder("DC20_C3_R_ELDER_2_1"));

		yield return StartCoroutine(Elder("DC20_C3_R_ELDER_2_2"));
		
		yield return StartCoroutine(Elder("DC20_C3_R_ELDER_2_3"));

		yield return StartCoroutine(Elder("DC20_C3_R_ELDER_2_4"));
		
		yield return StartCoroutine(Elder("DC20_C3_R_ELDER_2_5"));

		yield return StartCoroutine(Elder("DC20_C1C2C3_R_ELDER_1"));

		yield return StartCoroutine(Elder("DC20_C1C2C3_R_ELDER_2"));

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("D");
	}

	/// <summary>
	/// The D1.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator D1()
	{
		yield return StartCoroutine(Mii("DC20_D1_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_D1_R_ELDER_1"));

		yield return StartCoroutine(Elder("DC20_D1D2D3_R_ELDER_1"));

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("E");
	}
	
	/// <summary>
	/// The D2.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator D2()
	{
		yield return StartCoroutine(Mii("DC20_D2_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_D2_R_ELDER_1_1"));

		yield return StartCoroutine(Elder("DC20_D2_R_ELDER_1_2"));

		yield return StartCoroutine(Elder("DC20_D2_R_ELDER_1_3"));

		yield return StartCoroutine(Elder("DC20_D1D2D3_R_ELDER_1"));

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("E");
	}

	/// <summary>
	/// The D3.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator D3()
	{
		yield return StartCoroutine(Mii("DC20_D3_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_D3_R_ELDER_1_1"));
		yield return StartCoroutine(Elder("DC20_D3_R_ELDER_1_2"));
		yield return StartCoroutine(Elder("DC20_D3_R_ELDER_1_3"));

		yield return StartCoroutine(Mii("DC20_D3_R_MII_2"));

		yield return StartCoroutine(Elder("DC20_D3_R_ELDER_2"));

		yield return StartCoroutine(Elder("DC20_D1D2D3_R_ELDER_1"));

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("E");
	}

	/// <summary>
	/// The E1.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator E1()
	{
		yield return StartCoroutine(Mii("DC20_E1_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_E1_R_ELDER_1_1"));

		yield return StartCoroutine(Elder("DC20_E1_R_ELDER_1_2"));

		yield return StartCoroutine(Elder("DC20_E1_R_ELDER_1_3"));

		yield return StartCoroutine(Elder("DC20_E1_R_ELDER_1_4"));

		Engine.GetDialogBallon().Hide();

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S20_CONVERSATION_E1_DONE);

		conversation.StartConversation("E");
	}
	
	/// <summary>
	/// The E2.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator E2()
	{
		yield return StartCoroutine(Mii("DC20_E2_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_E2_R_ELDER_1_1"));

		yield return StartCoroutine(Elder("DC20_E2_R_ELDER_1_2"));

		yield return StartCoroutine(Elder("DC20_E2_R_ELDER_1_3"));

		Engine.GetDialogBallon().Hide();

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S20_CONVERSATION_E2_DONE);
		
		conversation.StartConversation("E");
	}

	/// <summary>
	/// The E3.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator E3()
	{
		yield return StartCoroutine(Mii("DC20_E3_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_E3_R_ELDER_1"));

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("F");
	}

	/// <summary>
	/// The F1.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator F1()
	{
		yield return StartCoroutine(Mii("DC20_F1_R_MII_1"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_1_1"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_1_2"));

		yield return StartCoroutine(Mii("DC20_F1_R_MII_2"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_2_1"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_2_2"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_2_3"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_2_4"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_2_5"));

		yield return StartCoroutine(Mii("DC20_F1_R_MII_3"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_3_1"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_3_2"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_3_3"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_3_4"));

		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_3_5"));
		
		yield return StartCoroutine(Elder("DC20_F1_R_ELDER_3_6"));
		
		Engine.GetTaskManager().AddTask(TASK.LEVEL3_FIND_YOUR_INNER_BEING);

		Engine.GetDialogBallon().Hide();
		
		conversation.StartConversation("G");
	}

	/// <summary>
	/// The F2.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator F2()
	{
		yield return StartCoroutine(Mii("DC20_F2_R_MII_1"));
		Engine.GetDialogBallon().Hide();
		// Add a "pause" in the dialog, to fade in
		// with Elder's text
		yield return new WaitForSeconds(1f); 

		yield return StartCoroutine(Elder("DC20_F2_R_ELDER_1_1"));
		Engine.GetDialogBallon().Hide();
		yield return new WaitForSeconds(1f); 

		yield return StartCoroutine(Elder("DC20_F2_R_ELDER_1_2"));

		yield return StartCoroutine(Elder("DC20_F2_R_ELDER_1_3"));

		yield return StartCoroutine(Elder("DC20_F2_R_ELDER_1_4"));

		Engine.GetDialogBallon().Hide();

		conversation.StartConversation("F");
	}

	/// <summary>
	/// Earthquake animation and sound
	/// </summary>
	IEnumerator Earthquake()
	{
		cameraEarthquakeAudioLayer.Play(1f, false);
		AnimationManager.PlayAnimation(viewCamera.gameObject, cameraEarthquakeAnimationClip.name);
		yield return new WaitForSeconds(0.2f);
		Engine.GetDialogBallon().Hide();
		yield return new WaitForSeconds(cameraEarthquakeAnimationClip.length - 0.2f);
	}

	/// <summary>
	/// The G1 coroutine.
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator G1()
	{
		yield return StartCoroutine(Mii("DC20_G1_R_MII_1"));
		
		yield return StartCoroutine(Elder("DC20_G1_R_ELDER_1"));

		Engine.GetDialogBallon().Hide();

		conversation.StartConversation("G");
	}

	/// <summary>
	/// The G2 coroutine
	/// </summary>
	/// <returns>The next dialogue.</returns>
	IEnumerator G2()
	{
		yield return StartCoroutine(Mii("DC20_G2_R_MII_1"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_1_1"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_1_2"));

		yield return StartCoroutine(Mii("DC20_G2_R_MII_2"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_2"));

		yield return StartCoroutine(Mii("DC20_G2_R_MII_3"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_3_1"));

		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_3_2"));

		// Camera earthquake
		yield return StartCoroutine(Earthquake());

		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_3_3"));
		
		yield return StartCoroutine(Mii("DC20_G2_R_MII_4"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_4_1"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_4_2"));

		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_4_3"));
		
		yield return StartCoroutine(Mii("DC20_G2_R_MII_5"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_5_1"));
		
		yield return StartCoroutine(Elder("DC20_G2_R_ELDER_5_2"));

		Engine.GetDialogBallon().Hide();

		// Achievement
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.ELDER_MINIM);

		Brisatec.Conversation.ConversationManager.EndConversation();
		
		// Teleportate the Mii to the world outside the fish
		StartCoroutine(teleportationBehaviour.Teleportate());
	}

	#endregion
}
