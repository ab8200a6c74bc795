using AldeMex;
using Brisatec.Inputs;
using UnityEngine;
using Xunit;

// The debug menu's GoToButton restoring a debug snapshot (tests/Resources/SaveFiles/Debug) or starting the
// AutoPlayer on an action file (tests/Resources/ActionFiles); the three-finger tap meant for the debug window.
public class DebugToolTests
{
    [Fact]
    public void TheGoToButtonRestoresItsDebugSnapshotInItsScene()
    {
        NewProcess.Run(typeof(DebugToolTests), nameof(GoToTheRoomSnapshot), Game.NewDataFolder());
    }

    [Fact]
    public void TheAutoPlayButtonPlaysTheActionFileInTurnAndStopsAtItsEnd()
    {
        NewProcess.Run(typeof(DebugToolTests), nameof(AutoPlay), Game.NewDataFolder());
    }

    [Fact]
    public void OnlyThreeFingersTappedTogetherAskForTheDebugWindow()
    {
        NewProcess.Run(typeof(DebugToolTests), nameof(TapWithThreeFingers), Game.NewDataFolder());
    }

    static void GoToTheRoomSnapshot(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        GoToButtonBehaviour button = Button("room");
        button.level = LEVEL.LEVEL_1;

        Game.Tap(button, 0);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));

        // The snapshot's level, inventory, flags (no others) and tasks, saved with the scene.
        Assert.Equal(LEVEL.LEVEL_1, LevelManager.CurrentLevel);
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.TRAP_DOOR_KEY));
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO));
        Assert.Equal(new[] { "Clean the pond." }, TaskTests.Rows());
        string[] game = Game.Save(data, LEVEL.LEVEL_1);
        Assert.Equal(new[] { "SCENE#ROOM", "LOCATION#DEFAULT_LOCATION", "INV#TRAP_DOOR_KEY", "STATE#S11_LAMP_ON", "TASK#LEVEL1_CLEAN_POND" },
            game[..5]);
    }

    static void AutoPlay(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DESERT_RELICS);
        // The lever the action file pulls, and the debug menu's auto player set to the file.
        GameObject lever = new GameObject("Lever");
        ChangeObjectStateFlag pull = lever.AddComponent<ChangeObjectStateFlag>();
        pull.objectStateFlagId = FLAG_STATE_ID.S11_LAMP_ON;
        StandIn.SetField(lever.AddComponent<InteractiveObject>(), "behaviour", new InteractiveObjectBehaviour[] { pull });
        AutoPlayer player = new GameObject("_AUTO PLAYER").AddComponent<AutoPlayer>();
        player.actionFileNames = new[] { "debug_run" };

        Game.Tap(Button("AUTO_PLAYER"), 0);
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON), 2));
        Assert.Contains("STATE#S11_LAMP_ON", Game.Save(data, LEVEL.INTRO));

        // The wait (1 s), each action a fetch interval (1 s) after the one before, then the shipped snapshot.
        float pulled = Time.time;
        Assert.True(Game.RunUntil(() => Game.State == GameState.ChangeScene, 5));
        Assert.InRange(Time.time - pulled, 2.9f, 3.1f);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT_RELICS) && Game.State == GameState.Play, 10));
        Assert.Equal(LEVEL.LEVEL_3, LevelManager.CurrentLevel);
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.Contains("SCENE#DESERT_RELICS", Game.Save(data, LEVEL.LEVEL_3));

        // Out of actions, it stops: nothing more is played.
        StandIn.RunSeconds(3);
        Assert.True(player != null);
        Assert.Equal(3, player.actionIndex);
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
    }

    static void TapWithThreeFingers(string data)
    {
        Game.PlayTheIntro(data);
        int asked = 0;
        InputManager.OnDebugWindowToggle += () => asked++;

        Fingers(TouchPhase.Began, TouchPhase.Began, TouchPhase.Began);
        StandIn.RunFrames(2);
        Assert.Equal(1, asked);

        // Two fingers are the inventory's tap.
        Fingers(TouchPhase.Began, TouchPhase.Began);
        StandIn.RunFrames(2);
        Assert.Equal(1, asked);

        // A third finger later than the wait for other touches (0.15 s) makes no tap.
        Fingers(TouchPhase.Began);
        StandIn.RunFrames(1);
        for (int i = 0; i < 6; i++)
        {
            Fingers(TouchPhase.Stationary);
            StandIn.RunFrames(1);
        }
        Fingers(TouchPhase.Stationary, TouchPhase.Began, TouchPhase.Began);
        StandIn.RunFrames(2);
        Assert.Equal(1, asked);
    }

    // A debug menu's GoToButton for the file, in front of the player.
    static GoToButtonBehaviour Button(string fileName)
    {
        GoToButtonBehaviour behaviour = Game.Ahead<GoToButtonBehaviour>();
        behaviour.name = "GoTo " + fileName;
        behaviour.fileName = fileName;
        return behaviour;
    }

    // The fingers on the screen in the coming frame, one per phase.
    static void Fingers(params TouchPhase[] phases)
    {
        Touch[] touches = new Touch[phases.Length];
        for (int i = 0; i < phases.Length; i++)
        {
            touches[i] = new Touch { fingerId = i, position = new Vector2(100f + 50f * i, 100f), phase = phases[i], tapCount = 1 };
        }
        StandIn.SetTouches(touches);
    }
}
