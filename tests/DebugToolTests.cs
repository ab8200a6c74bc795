using System.Collections.Generic;
using System.IO;
using AldeMex;
using Brisatec.Inputs;
using UnityEngine;
using Xunit;

// C15: the debug menu's GoToButton restoring a debug snapshot (tests/Resources/SaveFiles/Debug) or starting the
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
        PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        GoToButtonBehaviour button = Button("room");
        button.level = LEVEL.LEVEL_1;

        Tap(button);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));

        // The snapshot's level, inventory, flags (no others) and tasks, saved with the scene.
        Assert.Equal(LEVEL.LEVEL_1, LevelManager.CurrentLevel);
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.TRAP_DOOR_KEY));
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO));
        Assert.Equal(new[] { "Clean the pond." }, TaskTests.Rows());
        string[] game = File.ReadAllLines(Path.Combine(data, "Settings", "sgf" + (int)LEVEL.LEVEL_1));
        Assert.Equal(new[] { "SCENE#ROOM", "LOCATION#DEFAULT_LOCATION", "INV#TRAP_DOOR_KEY", "STATE#S11_LAMP_ON", "TASK#LEVEL1_CLEAN_POND" },
            game[..5]);
    }

    static void AutoPlay(string data)
    {
        PlayTheIntro(data);
        Game.RegisterScene(SCENE.DESERT_RELICS);
        // The lever the action file pulls, and the debug menu's auto player set to the file.
        GameObject lever = new GameObject("Lever");
        ChangeObjectStateFlag pull = lever.AddComponent<ChangeObjectStateFlag>();
        pull.objectStateFlagId = FLAG_STATE_ID.S11_LAMP_ON;
        StandIn.SetField(lever.AddComponent<InteractiveObject>(), "behaviour", new InteractiveObjectBehaviour[] { pull });
        AutoPlayer player = new GameObject("_AUTO PLAYER").AddComponent<AutoPlayer>();
        player.actionFileNames = new[] { "debug_run" };

        Tap(Button("AUTO_PLAYER"));
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON), 2));
        Assert.Contains("STATE#S11_LAMP_ON", File.ReadAllLines(Path.Combine(data, "Settings", "sgf" + (int)LEVEL.INTRO)));

        // The wait (1 s), each action a fetch interval (1 s) after the one before, then the shipped snapshot.
        float pulled = Time.time;
        Assert.True(Game.RunUntil(() => Game.State == GameState.ChangeScene, 5));
        Assert.InRange(Time.time - pulled, 2.9f, 3.1f);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT_RELICS) && Game.State == GameState.Play, 10));
        Assert.Equal(LEVEL.LEVEL_3, LevelManager.CurrentLevel);
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.Contains("SCENE#DESERT_RELICS", File.ReadAllLines(Path.Combine(data, "Settings", "sgf" + (int)LEVEL.LEVEL_3)));

        // Out of actions, it stops: nothing more is played.
        StandIn.RunSeconds(3);
        Assert.True(player != null);
        Assert.Equal(3, player.actionIndex);
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
    }

    static void TapWithThreeFingers(string data)
    {
        PlayTheIntro(data);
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

    // A first start, played until the intro gives the player control.
    static void PlayTheIntro(string data)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO) && Engine.IsTouchEnabled(), 60));
    }

    // A debug menu's GoToButton for the file, in front of the player.
    static GoToButtonBehaviour Button(string fileName)
    {
        Camera camera = Engine.GetActiveCamera();
        GameObject button = new GameObject("GoTo " + fileName);
        button.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        button.transform.position = camera.transform.position + camera.transform.forward * 3f;
        button.AddComponent<BoxCollider>();
        GoToButtonBehaviour behaviour = button.AddComponent<GoToButtonBehaviour>();
        behaviour.fileName = fileName;
        InteractiveObject interactive = button.AddComponent<InteractiveObject>();
        StandIn.SetField(interactive, "behaviour", new InteractiveObjectBehaviour[] { behaviour });
        StandIn.SetField(interactive, "tags", new List<string>());
        return behaviour;
    }

    static void Tap(Component target)
    {
        StandIn.Tap(Engine.GetActiveCamera().WorldToScreenPoint(target.transform.position));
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
