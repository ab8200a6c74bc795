using System.Linq;
using Brisatec.Conversation;
using Brisatec.Inputs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Birdy's conversation (S12_1ConversationLevel, its responses in S12_1FinalConversationBehaviour, its texts in the
// global dictionary under DC4_) in the HUD's ConversationManager and its three boxes: choices shown by the dictionary
// and their condition flags, a choice's action flag, its response and the next choices; the last choice ends the
// conversation; a tap skips a line of a response once it has been up a moment.
public class ConversationTests
{
    [Fact]
    public void ChoosingSetsItsFlagPlaysItsResponseAndOffersTheNextChoices()
    {
        NewProcess.Run(typeof(ConversationTests), nameof(TalkToBirdy), Game.NewDataFolder());
    }

    [Fact]
    public void AKeyPicksOnlyAShownChoiceAndTheLastChoiceEndsTheConversation()
    {
        NewProcess.Run(typeof(ConversationTests), nameof(LastChoices), Game.NewDataFolder());
    }

    [Fact]
    public void ATapSkipsAResponseLineOnlyOnceItHasBeenUpAMoment()
    {
        NewProcess.Run(typeof(ConversationTests), nameof(SkipALine), Game.NewDataFolder());
    }

    // A first start left in Play after the intro, then Birdy's conversation level added to it: its opening (the air
    // balloon's arrival) ends by starting the conversation at state A.
    static S12_1ConversationLevel OpenBirdysConversation(string data)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.State == GameState.Cinematic));
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play));

        GameObject birdy = new GameObject("Birdy");
        birdy.SetActive(false);
        CharacterMotor motor = birdy.AddComponent<CharacterMotor>();
        motor.characterPivot = new GameObject("Birdy Pivot");
        motor.baseIdleAnimation = new AnimationClip { name = "idle" };
        motor.characterPivot.AddComponent<Animation>().AddClip(motor.baseIdleAnimation, "idle");
        motor.secondaryIdleAnimation = new AnimationClip[0];
        birdy.SetActive(true);

        GameObject airballoon = new GameObject("Airballoon System");
        AnimationClip arrival = new AnimationClip { name = "airballoon-intro" };
        airballoon.AddComponent<Animation>().AddClip(arrival, arrival.name);

        GameObject conversation = new GameObject("Conversation");
        S12_1ConversationLevel level = conversation.AddComponent<S12_1ConversationLevel>();
        S12_1FinalConversationBehaviour responses = conversation.AddComponent<S12_1FinalConversationBehaviour>();
        level.AirballoonSystem = airballoon;
        level.airballoonIntroAnimationClip = arrival;
        level.propellerAutoRotate = new GameObject("Propeller").AddComponent<AutoRotate>();
        level.birdCharacterMotor = motor;
        level.birdDialogPivot = birdy.transform;
        StandIn.SetField(level, "conversationResponse", responses);
        StandIn.SetField(responses, "viewCamera", new GameObject("View Camera").AddComponent<Camera>());
        StandIn.SetField(responses, "characterDialogPivot", birdy.transform);
        StandIn.SetField(responses, "conversation", level);

        Assert.True(Game.RunUntil(() => ChoicesUp(), 10));
        Assert.Equal(GameState.Conversation, Game.State);
        return level;
    }

    static ConversationActionBox[] Boxes()
    {
        return Object.FindObjectOfType<ConversationManager>().GetComponentsInChildren<ConversationActionBox>(true);
    }

    // Whether the HUD shows the choice boxes (its Animator's ShowBool).
    static bool ChoicesUp()
    {
        return Object.FindObjectOfType<ConversationManager>().GetComponent<Animator>().GetBool("ShowBool");
    }

    // The texts of the three boxes, null for a box not shown.
    static string[] Choices()
    {
        return Boxes().Select(b => b.gameObject.activeSelf ? b.GetComponentInChildren<Text>(true).text : null).ToArray();
    }

    static void TalkToBirdy(string data)
    {
        OpenBirdysConversation(data);
        GameObjectsState flags = Engine.GetGameObjectsState();
        // A2 and A3 wait for the flags of the choices before them.
        Assert.Equal(new[] { "Talk to Birdy.", null, null }, Choices());

        // The first box tapped: its action flag, the boxes hidden, Mii's line then Birdy's answer, then state A again.
        Boxes()[0].GetComponent<Button>().onClick.Invoke();
        Assert.True(flags.GetState(FLAG_STATE_ID.S12_CONVERSATION_A1_DONE));
        Assert.False(ChoicesUp());
        StandIn.RunFrames(1);
        Assert.Equal("Mii talks to Birdy.", Game.Balloon().text);
        Assert.True(Game.RunUntil(() => Game.Balloon().text == "Birdy answers Mii.", 10));
        Assert.True(Game.RunUntil(() => ChoicesUp(), 10));
        Assert.Equal(new[] { "Talk to Birdy.", "Say something else to Birdy.", null }, Choices());

        Boxes()[1].GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => ChoicesUp(), 15));
        Assert.Equal(new[] { "Talk to Birdy.", "Say something else to Birdy.", "Ask Birdy another question." }, Choices());

        // A3 (no action flag) moves the conversation on to state B, whose later choices wait for their own flags.
        Boxes()[2].GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => ChoicesUp(), 15));
        Assert.Equal(new[] { "Talk to Birdy.", null, null }, Choices());
        Assert.False(flags.GetState(FLAG_STATE_ID.S12_CONVERSATION_B1_DONE));
        Assert.Equal(GameState.Conversation, Game.State);
    }

    static void LastChoices(string data)
    {
        S12_1ConversationLevel level = OpenBirdysConversation(data);
        GameObjectsState flags = Engine.GetGameObjectsState();
        // State D as C3's response starts it, D1 already answered (its response sets D1's flag).
        flags.SetState(FLAG_STATE_ID.S12_CONVERSATION_D1_DONE);
        level.StartConversation("D");
        StandIn.RunFrames(1);
        Assert.Equal(new[] { "Talk to Birdy.", "Say something else to Birdy.", null }, Choices());

        // A gamepad's option key for the hidden third box does nothing; the second box's key acts.
        InputManager.OnDialogueOptionAct(ConversationActionBox.ActionBoxId.Box_3);
        StandIn.RunFrames(1);
        Assert.True(ChoicesUp());
        InputManager.OnDialogueOptionAct(ConversationActionBox.ActionBoxId.Box_2);
        Assert.True(flags.GetState(FLAG_STATE_ID.S12_CONVERSATION_D2_DONE));
        Assert.True(Game.RunUntil(() => ChoicesUp(), 15));
        Assert.Equal("Ask Birdy another question.", Choices()[2]);

        // D3's response ends the conversation (EndConversation: play mode, the player camera), completes the task
        // and leaves for the cliff, a scene change that the conversation state would not have taken.
        InputManager.OnDialogueOptionAct(ConversationActionBox.ActionBoxId.Box_3);
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY), 15));
        Assert.Same(Engine.GetPlayerCamera(), Engine.GetActiveCamera());
        Assert.Equal(GameState.ChangeScene, Game.State);
        Assert.False(Engine.GetInventory().IsLocked());
        Assert.Contains(TASK.LEVEL2_TALK_TO_BIRDY.ToString(), Enumerable.Range(0, Engine.GetTaskManager().GetCompletedArrayListSize())
            .Select(i => Engine.GetTaskManager().GetCompletedArrayListsItemToString(i)));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF), 15));
    }

    static void SkipALine(string data)
    {
        OpenBirdysConversation(data);
        Vector2 screenMiddle = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Boxes()[0].GetComponent<Button>().onClick.Invoke();
        StandIn.RunFrames(1);
        Assert.Equal("Mii talks to Birdy.", Game.Balloon().text);

        // A tap in the line's first moment is not taken; one after it moves on to Birdy's answer at once.
        StandIn.Tap(screenMiddle);
        StandIn.RunFrames(4);
        Assert.Equal("Mii talks to Birdy.", Game.Balloon().text);
        StandIn.RunSeconds(0.3f);
        StandIn.Tap(screenMiddle);
        Assert.True(Game.RunUntil(() => Game.Balloon().text == "Birdy answers Mii.", 0.5f));
    }
}
