/*
 * Plays the spoken exchange behind each conversation choice and decides where the conversation
 * goes next. Each coroutine from A1 to D3 is started by name from
 * S12_1ConversationLevel.ConversationResponse. It speaks the chosen line and the bird's reply
 * through Mii and Birdy, hides the balloon, then calls conversation.StartConversation with the set
 * to show next. A1, A2, B1, B2, C1, C2, D1 and D2 reopen their own set, while A3, B3 and C3
 * advance to the next letter. D3 ends the scene through ConversationExit.
 */
using UnityEngine;
using System.Collections;
using Brisatec.Conversation;
using Brisatec.UI;

    /// <summary>
    /// The coroutine names must match the choice ids exactly, because they are started by string.
    /// </summary>
    public class S12_1FinalConversationBehaviour : MonoBehaviour {

    [SerializeField]
    Camera viewCamera;
    [SerializeField]
    Transform characterDialogPivot;

    [SerializeField]
    S12_1ConversationLevel conversation;

    /// <summary>
    /// Pops a balloon with no anchor transform and waits until ConversationManager.SkipLoop
    /// finishes with it, so the lines play one after another.
    /// </summary>
    IEnumerator Mii(string dialogueId) {
        yield return StartCoroutine(ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId, viewCamera, false)));
    }

    /// <summary>
    /// Same as Mii, but anchors the balloon at characterDialogPivot.
    /// </summary>
    IEnumerator Birdy(string dialogueId) { 
        yield return StartCoroutine(ConversationManager.SkipLoop(Engine.GetDialogBallon().Pop(dialogueId, characterDialogPivot, viewCamera, false)));
    }

    IEnumerator A1() {
        yield return StartCoroutine(Mii("DC4_A1"));
        yield return StartCoroutine(Birdy("DC4_A1_R"));
        Engine.GetDialogBallon().Hide();
        conversation.StartConversation("A");
    }

    IEnumerator A2() {
        yield return StartCoroutine(Mii("DC4_A2"));
        yield return StartCoroutine(Birdy("DC4_A2_R"));
        Engine.GetDialogBallon().Hide();
        conversation.StartConversation("A");
    }
    
    IEnumerator A3() {
        yield return StartCoroutine(Mii("DC4_A3"));
        yield return StartCoroutine(Birdy("DC4_A3_R"));
        Engine.GetDialogBallon().Hide();
        // A3 is the only A choice that moves on to set B.
        conversation.StartConversation("B");
    }

    IEnumerator B1() {
        yield return StartCoroutine(Mii("DC4_B1"));
        yield return StartCoroutine(Birdy("DC4_B1_R"));
        Engine.GetDialogBallon().Hide();
        conversation.StartConversation("B");
    }

    IEnumerator B2() {
        yield return StartCoroutine(Mii("DC4_B2"));
        yield return StartCoroutine(Birdy("DC4_B2_R"));
        Engine.GetDialogBallon().Hide();
        conversation.StartConversation("B");
    }
    
    /// <summary>
    /// Besides its reply, B3 plays a longer exchange, then moves the conversation to set C and
    /// turns touch input back on.
    /// </summary>
    IEnumerator B3() {
        yield return StartCoroutine(Mii("DC4_B3"));
        yield return StartCoroutine(Birdy("DC4_B3_R"));
        yield return StartCoroutine(Birdy("D21_CONV_MISTAKE_OTHER_1_1"));
        yield return StartCoroutine(Birdy("D21_CONV_MISTAKE_OTHER_1_2"));
        yield return StartCoroutine(Birdy("D21_CONV_MISTAKE_OTHER_1_3"));
        yield return StartCoroutine(Birdy("D21_CONV_MISTAKE_OTHER_1_4"));
        yield return StartCoroutine(Mii("D21_CONV_MISTAKE_MII_1"));
        yield return StartCoroutine(Birdy("D21_CONV_MISTAKE_OTHER_2"));
        Engine.GetDialogBallon().Hide();
        conversation.StartConversation("C");
        Engine.SetTouchEnabled(true);
    }

    IEnumerator C1() {
        yield return StartCoroutine(Mii("DC4_C1"));
        yield return StartCoroutine(Birdy("DC4_C1_R"));

        yield return StartCoroutine(Mii("D21_CONV_MO_MII_1_1"));
        yield return StartCoroutine(Mii("D21_CONV_MO_MII_1_2"));
        yield return StartCoroutine(Birdy("D21_CONV_MO_OTHER_1_1"));
        yield return StartCoroutine(Birdy("D21_CONV_MO_OTHER_1_2"));
        Engine.GetDialogBallon().Hide();
        // Set here rather than through the action map, which has no C1 entry; the condition map
        // pairs C2 with this flag.
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CONVERSATION_C1_DONE);
        conversation.StartConversation("C");
        Engine.SetTouchEnabled(true);
    }

    IEnumerator C2() {
        yield return StartCoroutine(Mii("DC4_C2"));
        yield return StartCoroutine(Birdy("DC4_C2_R"));
        Engine.GetDialogBallon().Hide();
        conversation.StartConversation("C");
    }

    IEnumerator C3() {
        yield return StartCoroutine(Mii("DC4_C3"));
        yield return StartCoroutine(Birdy("DC4_C3_R"));

        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_1_1"));
        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_1_2"));
        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_1_3"));
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_1_1"));
        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_2"));
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_2"));
        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_3"));
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_3_1"));
        // Hiding the balloon and then waiting splits the bird's closing reply into separate beats,
        // with pauses of 1 s, 0.3 s and 0.3 s and no balloon shown during them.
        Engine.GetDialogBallon().Hide();
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_3_2"));
        Engine.GetDialogBallon().Hide();
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_3_3"));
        Engine.GetDialogBallon().Hide();
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_3_4"));
        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_4"));
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_4_1"));
        yield return StartCoroutine(Birdy("D21_CONV_DESCRIBE_OTHER_4_2"));
        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_5_1"));
        yield return StartCoroutine(Mii("D21_CONV_DESCRIBE_MII_5_2"));
        Engine.GetDialogBallon().Hide();
        // C3 leads on to the final set D.
        conversation.StartConversation("D");
    }

    IEnumerator D1() {
        yield return StartCoroutine(Mii("DC4_D1"));
        yield return StartCoroutine(Birdy("DC4_D1_R"));
        yield return StartCoroutine(Birdy("D21_CONV_THANK_OTHER_1_1"));
        yield return StartCoroutine(Birdy("D21_CONV_THANK_OTHER_1_2"));
        Engine.GetDialogBallon().Hide();
        // Like C1, D1 sets its own flag, which the condition map pairs with D2.
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CONVERSATION_D1_DONE);
        conversation.StartConversation("D");
    }

    IEnumerator D2() {
        yield return StartCoroutine(Mii("DC4_D2"));
        yield return StartCoroutine(Birdy("DC4_D2_R"));
        Engine.GetDialogBallon().Hide();
        conversation.StartConversation("D");
    }

    IEnumerator D3() {
        yield return StartCoroutine(Mii("DC4_D3"));
        yield return StartCoroutine(Birdy("DC4_D3_R"));
        Engine.GetDialogBallon().Hide();
        // D3 is the only choice that leaves the conversation.
        ConversationExit();
    }

    /// <summary>
    /// Ends the conversation and the music, records the outcome, and saves before switching to the
    /// cliff scene, so the saved game already holds the S12_CONVERSATION_BIRDY flag and both
    /// completed tasks.
    /// </summary>
    void ConversationExit() {
        ConversationManager.EndConversation();
        WELVEREX_MusicManager.StopAllMusic(2.0f);

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY);
        Engine.GetTaskManager().CompleteTask(TASK.LEVEL2_TALK_TO_BIRDY);
        Engine.GetTaskManager().CompleteTask(TASK.LEVEL2_FIND_OUT_ABOUT_U);
        IOManager.SaveGame();
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, true);
    }
}
