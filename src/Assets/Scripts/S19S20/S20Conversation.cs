/*
 * Sets up the fish stomach dialogue. Start registers the choice ids, links three choices to flags
 * in conditionStateMachine, sets the prefix and response callback, and clears those flags so they
 * start unset on each load. Responses are forwarded to conversationResponse, which starts a
 * coroutine named by the state string.
 */
#region Using Directives

using System.Collections.Generic;
using Brisatec;
using Brisatec.Conversation;
using Brisatec.UI;
using Brisatec.Settings;
using UnityEngine;

#endregion

[AddComponentMenu("Behaviours/S20-Fish Stomach/S20Conversation")]
public class S20Conversation : MonoBehaviour
{
    #region Public Variables

    public Camera conversationCamera;

    #endregion

    #region Private Variables

    private ConversationData conversationData = new ConversationData();
    private Dictionary<string, FLAG_STATE_ID> conditionStateMachine;

    #endregion

    #region Unity Functions

    // Use this for initialization
    void Start()
    {
        conversationData.AddConversationChoices(
            new string[] 
            {
            "A1","A2",
            "B1","B2",
            "C1","C2","C3",
            "D1","D2","D3",
            "E1","E2","E3",
            "F1","F2",
            "G1","G2",
            });

        conditionStateMachine = new Dictionary<string, FLAG_STATE_ID>();
        // Pairs choice ids with flags given to the conversation system. Only A2, E2 and E3 have
        // entries.
        conditionStateMachine.Add("A2", FLAG_STATE_ID.S20_CONVERSATION_A1_DONE);
        conditionStateMachine.Add("E2", FLAG_STATE_ID.S20_CONVERSATION_E1_DONE);
        conditionStateMachine.Add("E3", FLAG_STATE_ID.S20_CONVERSATION_E2_DONE);

        conversationData.dialoguePrefix = "DC20_";
        conversationData.conditionStateMachine = conditionStateMachine;
        conversationData.defualtResponseAction = ConversationResponse;

        // The flags are cleared on every Start, so earlier progress through these choices does not
        // carry over.
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S20_CONVERSATION_A1_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S20_CONVERSATION_E1_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S20_CONVERSATION_E2_DONE);
    }
    #endregion

    #region Public Functions

    public void StartConversation()
    {
        // Starts at "A" without switching cameras, unlike the overload below.
        ConversationManager.StartConversation(conversationData, "A");
    }

    #endregion

    #region Private Functions

    [SerializeField]
    S20ConversationFinalBehaviour conversationResponse;

    private void ConversationResponse(string state)
    {
        // StartCoroutine with a string looks up a coroutine method by name on that behaviour, so
        // each state passed here needs a matching method there.
        conversationResponse.StartCoroutine(state);
    }

    #endregion

    #region Level Overrides

    public void StartConversation(string initState)
    {
        Engine.SetActiveCamera(conversationCamera);
        ConversationManager.StartConversation(conversationData, initState);
    }

    #endregion
}
