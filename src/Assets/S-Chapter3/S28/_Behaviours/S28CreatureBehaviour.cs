/*
 * Makes a creature the player can talk to through the Brisatec conversation system. It can also be
 * set to call out for help at random intervals. Start fills a ConversationData with eight choices,
 * a dialogue prefix, a condition map and a default response. That response forwards each chosen
 * state name to S28CreatureConversationExitBehaviour. Behave stops the help calls and plays a
 * camera move. It walks the character into place the first time only, then opens the conversation
 * at "C" or "A" depending on a saved flag. Update drives the help calls once StartAskingForHelp
 * has armed them.
 */
using UnityEngine;
using Brisatec;
using System.Collections;
using System.Collections.Generic;
using Brisatec.Conversation;

[AddComponentMenu("Behaviours/S28-Volcano Cave/S28CreatureBehaviour")]
public class S28CreatureBehaviour : InteractiveObjectBehaviour
{
    public CinematicCameraController cccConversation = null;
	public CharacterMotionController pathConversation = null;

	public Transform creatureDialoguePivot = null;

	private Brisatec.Conversation.ConversationData conversationData = new Brisatec.Conversation.ConversationData();

	/// <summary>
	/// Has a single entry, "C3", keyed to the flag that C1 sets in
	/// S28CreatureConversationExitBehaviour.
	/// </summary>
	private Dictionary<string, FLAG_STATE_ID> conditionStateMachine = null;

    // FOR THE HELP DIALOGUES
    private float timer = 0.0f;
    private bool askHelp = false;
    /// <summary>
    /// Seconds until the next help balloon. The first interval is 1 s; later ones are drawn between
    /// minHelpTimeInterval and maxHelpTimeInterval.
    /// </summary>
    private float helpTimeInterval;
    private int askHelpDialogueIndex;
    private int prevAskHelpDialogueIndex;
	public float minHelpTimeInterval = 10f;
	public float maxHelpTimeInterval = 20f;

    private bool miiConversationLocation = false;

	[SerializeField] private S28CreatureConversationExitBehaviour conversationResponse = null;

    void Start()
    {
        conversationData.AddConversationChoices(new string [] {"A1", "A2", "B1", "B2", "B3", "C1", "C2", "C3"});

        conditionStateMachine = new Dictionary<string, FLAG_STATE_ID>();
        conditionStateMachine.Add("C3",	FLAG_STATE_ID.S28_CONVERSATION_C1_DONE);

        conversationData.dialoguePrefix = "DC28_";
        conversationData.conditionStateMachine = conditionStateMachine;
		conversationData.defualtResponseAction = ConversationResponse;
    }

    public void Locate(Transform location)
    {
        transform.position = location.position;
        transform.rotation = location.rotation;
    }

	// HELP CONVERSATIONS
    public void StartAskingForHelp()
    {
        timer = 0.0f;
        helpTimeInterval = 1.0f;
        prevAskHelpDialogueIndex = 1;
        askHelp = true;
	}

    void AskHelp()
    {
        // Random.Range with ints excludes the upper bound, so this gives 1 to 5. The loop redraws
        // until the value differs from the previous one; for example, after 3 the result is one of
        // 1, 2, 4 or 5.
        askHelpDialogueIndex = Random.Range(1,6);
        while(askHelpDialogueIndex == prevAskHelpDialogueIndex)
            askHelpDialogueIndex = Random.Range(1,6);

		Engine.GetDialogBallon().Pop("D28_CREATURE_HELP_" + askHelpDialogueIndex, creatureDialoguePivot, true);

        prevAskHelpDialogueIndex = askHelpDialogueIndex;
        // Random.Range with floats includes both bounds, so with the defaults the next call comes
        // 10 to 20 s later.
        helpTimeInterval = Random.Range(minHelpTimeInterval, maxHelpTimeInterval);
        timer = 0;
        askHelp = true;
	}

    void Update()
    {
        if (askHelp)
        {
			timer += Time.deltaTime;
            if (timer >= helpTimeInterval)
            {
                // The flag is cleared before AskHelp, which sets it again. Calls therefore keep
                // repeating until Behave clears the flag.
                askHelp = false;
				AskHelp();
            }
        }
    }

	public override void Behave()
	{
		Engine.SetTouchEnabled(false);
		askHelp = false;

		Engine.GetDialogBallon().Hide();

		StartCoroutine(StartConversationMode());
	}

    IEnumerator StartConversationMode()
    {
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccConversation);

        // The character walks along the path only before the first conversation. Later
        // conversations start from wherever the character stands.
        if (!miiConversationLocation)
        {
            Engine.GetCharacterMotor().Move(pathConversation);
            miiConversationLocation = true;
        }

		// Waits for the full camera animation before closing the mask and opening the
		// conversation.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		Engine.GetCameraManager().CinematicMaskClose();

		// Once the B3 branch has set PART_1_DONE, every later talk skips the A/B choices and
		// starts at "C".
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_CONVERSATION_PART_1_DONE))
			StartConversation("C");
		else
			StartConversation("A");
	}

    public void StartConversation(string state)
    {
		Brisatec.Conversation.ConversationManager.StartConversation(conversationData, state);
    }

    private void ConversationResponse(string state)
	{
		// The string overload of StartCoroutine runs the method with this name on the other
		// component. Every choice name must therefore match one of its coroutine methods, such as
		// A1 or C3.
		conversationResponse.StartCoroutine(state);
	}
}
