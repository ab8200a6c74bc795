/*
 * Runs the opening of the dialogue scene with the bird and sets up its branching conversation.
 * Start plays the air balloon intro while slowing the propeller, clears the eight
 * S12_CONVERSATION_*_DONE flags, then opens choice set "A" through ConversationManager. The shared
 * ConversationData sends each picked choice id to ConversationResponse, which starts the coroutine
 * of the same name on S12_1FinalConversationBehaviour. Those coroutines call StartConversation
 * again, either to reopen a set or to move to the next one. Update copies the LerpAnimation's
 * value into the propeller rotator while the lerp runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brisatec.Conversation;

public class S12_1ConversationLevel : MonoBehaviour {

    public ComicCameraManager ccSkyManager;
    public CharacterMotionController pathCliff;

    public GameObject AirballoonSystem;
    public AnimationClip airballoonIntroAnimationClip;
    public AutoRotate propellerAutoRotate;
    public CharacterMotor birdCharacterMotor;
    public Transform birdDialogPivot;
    /// <summary>
    /// Pairs each second and third choice with the flag of the choice before it in the same set,
    /// e.g. "A3" with S12_CONVERSATION_A2_DONE, and is handed to ConversationData as its
    /// conditionStateMachine.
    /// </summary>
    Dictionary<string, FLAG_STATE_ID> conditionStateMachine;
    /// <summary>
    /// Pairs choices with their own DONE flag for ConversationData's actionStateMachine. C1 and D1
    /// have no entry here, because their flags are set directly by the C1 and D1 coroutines of
    /// S12_1FinalConversationBehaviour.
    /// </summary>
    Dictionary<string, FLAG_STATE_ID> actionStateMachine;
    /// <summary>
    /// Added at runtime in Start. Update reads it to drive propellerAutoRotate.
    /// </summary>
    LerpAnimation propellerLerpAnim;

    [SerializeField]
    S12_1FinalConversationBehaviour conversationResponse;


    ConversationData conversationLevelConversationData = new ConversationData();
   
	IEnumerator Start () {
        Engine.GetCameraManager().CinematicMaskOpen();

        WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter02_04Conversation);
        propellerLerpAnim = gameObject.AddComponent<LerpAnimation>();

        // Registers all twelve choice ids, three for each of the sets A to D.
        conversationLevelConversationData.AddConversationChoices(new string[] { "A1", "A2", "A3", "B1", "B2", "B3", "C1", "C2", "C3", "D1", "D2", "D3" });

        conditionStateMachine = new Dictionary<string, FLAG_STATE_ID>() {
            { "A2" , FLAG_STATE_ID.S12_CONVERSATION_A1_DONE},
            { "A3" , FLAG_STATE_ID.S12_CONVERSATION_A2_DONE},
            { "B2" , FLAG_STATE_ID.S12_CONVERSATION_B1_DONE},
            { "B3" , FLAG_STATE_ID.S12_CONVERSATION_B2_DONE},
            { "C2" , FLAG_STATE_ID.S12_CONVERSATION_C1_DONE},
            { "C3" , FLAG_STATE_ID.S12_CONVERSATION_C2_DONE},
            { "D2" , FLAG_STATE_ID.S12_CONVERSATION_D1_DONE},
            { "D3" , FLAG_STATE_ID.S12_CONVERSATION_D2_DONE},
        };

        actionStateMachine = new Dictionary<string, FLAG_STATE_ID>() {
            { "A1" , FLAG_STATE_ID.S12_CONVERSATION_A1_DONE},
            { "A2" , FLAG_STATE_ID.S12_CONVERSATION_A2_DONE},
            { "B1" , FLAG_STATE_ID.S12_CONVERSATION_B1_DONE},
            { "B2" , FLAG_STATE_ID.S12_CONVERSATION_B2_DONE},
            { "C2" , FLAG_STATE_ID.S12_CONVERSATION_C2_DONE},
            { "D2" , FLAG_STATE_ID.S12_CONVERSATION_D2_DONE},
        };

        conversationLevelConversationData.dialoguePrefix = "DC4_";
        conversationLevelConversationData.conditionStateMachine = conditionStateMachine;
        conversationLevelConversationData.actionStateMachine = actionStateMachine;
        // A picked choice's id, e.g. "B2", reaches ConversationResponse through this default
        // action.
        conversationLevelConversationData.defualtResponseAction = ConversationResponse;

        WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER2_CONVERSATION, 0.4f, 1, 2, true, true);

        birdCharacterMotor.IdleEnable();
        AnimationManager.PlayAnimation(AirballoonSystem, airballoonIntroAnimationClip.name);
        
        propellerAutoRotate.speed = 300;
        propellerAutoRotate.StartRotating();
        yield return new WaitForSeconds(2f);
        // The intro clip length L sets the timing. After 2 s at speed 300, the propeller eases to
        // 20 over L - 2 s, so the slowdown ends with the clip; with L = 10 the slowdown lasts 8 s.
        propellerLerpAnim.SmoothStep(300, 20, AirballoonSystem.GetComponent<Animation>()[airballoonIntroAnimationClip.name].length - 2);
        yield return new WaitForSeconds(AirballoonSystem.GetComponent<Animation>()[airballoonIntroAnimationClip.name].length - 2);
        propellerLerpAnim.SmoothStep(-10, 5);
        yield return new WaitForSeconds(3);
        Engine.GetCameraManager().CinematicMaskClose();
        
        // Clears the progress flags every time the scene starts, before set "A" opens, so flags
        // from an earlier run do not carry over.
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_A1_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_A2_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_B1_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_B2_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_C1_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_C2_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_D1_DONE);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_CONVERSATION_D2_DONE);

        StartConversation("A");
    }

    /// <summary>
    /// Public so the response coroutines can reopen a set ("A" to "D") once an exchange ends.
    /// </summary>
    public void StartConversation(string state) {
        ConversationManager.StartConversation(conversationLevelConversationData, state);
    }

    private void ConversationResponse(string state) {
        // Unity's string overload starts the coroutine whose method name matches the id, so "A1"
        // runs A1() on the response behaviour.
        conversationResponse.StartCoroutine(state);
    }

    private void Update() {
        // LerpAnimation only computes a value, and this copy is what changes the propeller speed
        // while a SmoothStep is running.
        if(propellerLerpAnim.isAnimate) {
            propellerAutoRotate.speed = propellerLerpAnim.currentValue;
        }
    }
}
