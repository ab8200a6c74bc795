using Brisatec.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The HUD's hint button (HintButton, in the inventory panel) opens the hint panel and asks HintSystem for the first
// hint of the scene whose flag is not met (Dictionary/Hints/LEVEL_1/<SCENE>), whose text the panel shows (the task
// menu clears it when it opens); after the allowed
// number of hints (AppSettings: 3 a session, 300 s apart) it shows how long to wait; each ask is counted for analytics.
public class HintTests
{
    [Fact]
    public void TheButtonShowsTheFirstUnmetHintOfTheSceneUntilTheAllowedNumberThenTheWait()
    {
        NewProcess.Run(typeof(HintTests), nameof(AskForHints), Game.NewDataFolder());
    }

    [Fact]
    public void HintsFurtherApartThanTheWaitDoNotAddUpAndTheWaitEndsAfterItsDuration()
    {
        NewProcess.Run(typeof(HintTests), nameof(AskForHintsOverTime), Game.NewDataFolder());
    }

    const string FISH_BOWL = "Take the empty fish bowl.";
    const string WORM = "There is a worm in the ground.";
    const string POND = "Fill the pond with clean water.";
    const string OTHER_SCENE = "Nothing more to do here. Try another place.";
    const string WAIT = "Wait for the next hint: ";

    static void AskForHints(string data)
    {
        HintButton hint = BeginLevelOne(data);
        Text text = HintText();
        int asked = WELVEREX_GameAnalytics.askHintsPerChapter;
        int blocked = WELVEREX_GameAnalytics.blockedHintsPerChapter;

        // The room's hint, asked twice (counted once), then met: nothing more here, which the room's hint already
        // counted for.
        Assert.Equal(FISH_BOWL, Press(hint));
        StandIn.RunFrames(1);
        Assert.True(GameObject.Find("Hint Menu").GetComponent<HintMenu>().IsOpen);
        Assert.Equal(FISH_BOWL, Press(hint));
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S11_FISH_BOWL_EMPTY_TAKEN);
        Assert.Equal(OTHER_SCENE, Press(hint));

        // The cliff's first hint, then its second once the first is met: the third hint given.
        GoTo(SCENE.CLIFF);
        Assert.Equal(WORM, Press(hint));
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_WORM_TAKEN);
        Assert.Equal(POND, Press(hint));
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_POND_WATER_CHANGED_HINT);
        Assert.Equal(WAIT + "5 minutes.", Press(hint));

        Assert.Equal(asked + 6, WELVEREX_GameAnalytics.askHintsPerChapter);
        Assert.Equal(blocked + 1, WELVEREX_GameAnalytics.blockedHintsPerChapter);

        GameObject.Find("Task Menu").GetComponent<TaskMenu>().Open();
        Assert.Equal(string.Empty, text.text);
    }

    static void AskForHintsOverTime(string data)
    {
        HintButton hint = BeginLevelOne(data);

        // The room's hint, then more than the wait's duration before the next ones: it no longer counts.
        Assert.Equal(FISH_BOWL, Press(hint));
        StandIn.RunSeconds(301f, 1f);
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S11_FISH_BOWL_EMPTY_TAKEN);
        GoTo(SCENE.CLIFF);
        Assert.Equal(WORM, Press(hint));
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_WORM_TAKEN);
        Assert.Equal(POND, Press(hint));
        Assert.Equal(POND, Press(hint));

        // Back in the room, nothing more to do there counts as the third hint, as the last was given elsewhere.
        GoTo(SCENE.ROOM);
        Assert.Equal(OTHER_SCENE, Press(hint));
        Assert.Equal(WAIT + "5 minutes.", Press(hint));

        // The wait counts its last minute in seconds, and hints come again once it has passed.
        StandIn.RunSeconds(250f, 1f);
        Assert.Equal(WAIT + "51 seconds.", Press(hint));
        StandIn.RunSeconds(51f, 1f);
        Assert.Equal(OTHER_SCENE, Press(hint));
    }

    // A first start played until the intro gives control, level 1 begun in the room: the HUD's hint button.
    static HintButton BeginLevelOne(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        Game.RegisterScene(SCENE.CLIFF);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_1);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));
        return Object.FindObjectOfType<HintButton>();
    }

    static void GoTo(SCENE scene)
    {
        Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION);
        Assert.True(Game.RunUntil(() => Game.InScene(scene) && Game.State == GameState.Play, 10));
    }

    // The button clicked: the message it shows.
    static string Press(HintButton hint)
    {
        hint.GetComponent<Button>().onClick.Invoke();
        return HintText().text;
    }

    static Text HintText()
    {
        return GameObject.Find("Hint Menu/Text").GetComponent<Text>();
    }
}
