using Brisatec.Framework;
using UnityEngine;
using Xunit;

// P3: Engine.TransitionCommand moves GameStateManager's state and the player's interactivity, which switches touch and
// camera rotation; and the intro's tutorial part 1, which waits for the player to rotate the camera.
public class GameStateTests
{
    [Fact]
    public void TransitionCommandsMoveTheStateAndTheInteractivity()
    {
        NewProcess.Run(typeof(GameStateTests), nameof(Transitions), Game.NewDataFolder());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RotatingTheCameraInTheIntroSetsTheTutorialFlagWhenTutorialsAreOn(bool tutorials)
    {
        NewProcess.Run(typeof(GameStateTests), nameof(IntroDrag), Game.NewDataFolder(), tutorials);
    }

    // A first start, left in Play once the intro's cinematic (camera path and lightning) is over.
    static void PlayAfterTheIntro(string data, bool tutorials)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO)));
        Engine.SetTutorialEnabled(tutorials);
        Assert.True(Game.RunUntil(() => Game.State == GameState.Cinematic));
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play));
    }

    static void Expect(GameState state, PlayerInteractivityMode mode, bool touch, bool rotation)
    {
        Assert.Equal(state, Game.State);
        Assert.Equal(mode, PlayerInteractivityManager.PlayerInteractivityMode);
        Assert.Equal(touch, Engine.IsTouchEnabled());
        Assert.Equal(rotation, Engine.GetCameraManager().RotationState);
    }

    static void Transitions(string data)
    {
        PlayAfterTheIntro(data, true);
        Expect(GameState.Play, PlayerInteractivityMode.World, true, true);

        // SetTouchEnabled is honoured in Play only; in Play the gameplay camera lock stops rotation at once.
        Engine.SetTouchEnabled(false);
        Assert.False(Engine.IsTouchEnabled());
        Engine.SetTouchEnabled(true);
        Engine.LockGameplayCamera();
        Assert.False(Engine.GetCameraManager().RotationState);
        Engine.UnlockGameplayCamera();
        Engine.TransitionCommand(GameStateCommand.StartConversation);
        Expect(GameState.Conversation, PlayerInteractivityMode.Conversation, true, false);
        Assert.True(Engine.GetInventory().IsLocked());
        Engine.SetTouchEnabled(false);
        Expect(GameState.Conversation, PlayerInteractivityMode.Conversation, true, false);

        // A command the state does not take leaves it as it is.
        Engine.TransitionCommand(GameStateCommand.StartCinematic);
        Engine.TransitionCommand(GameStateCommand.OpenMainMenu);
        Expect(GameState.Conversation, PlayerInteractivityMode.Conversation, true, false);

        // The in-game menu goes back to the state it was opened from: a conversation, or Play through ToPlay.
        Engine.TransitionCommand(GameStateCommand.OpenInGameMenu);
        Expect(GameState.InGameMenu, PlayerInteractivityMode.InGameUI, true, false);
        Assert.False(Engine.GetInventory().IsLocked());
        Engine.TransitionCommand(GameStateCommand.CloseInGameMenu);
        Expect(GameState.Conversation, PlayerInteractivityMode.Conversation, true, false);
        Assert.True(Engine.GetInventory().IsLocked());

        // PlayMode passes through ToPlay (no touch) for its frames before Play.
        Engine.TransitionCommand(GameStateCommand.PlayMode);
        Expect(GameState.ToPlay, PlayerInteractivityMode.None, false, false);
        Assert.False(Engine.GetInventory().IsLocked());
        StandIn.RunFrames(2);
        Assert.Equal(GameState.ToPlay, Game.State);
        StandIn.RunFrames(1);
        Expect(GameState.Play, PlayerInteractivityMode.World, true, true);

        Engine.TransitionCommand(GameStateCommand.OpenInGameMenu);
        Engine.TransitionCommand(GameStateCommand.CloseInGameMenu);
        Expect(GameState.ToPlay, PlayerInteractivityMode.None, false, false);
        StandIn.RunFrames(3);

        Engine.TransitionCommand(GameStateCommand.ShowMultipleActionsPanel);
        Expect(GameState.MultipleActionsPanel, PlayerInteractivityMode.MultipleActions, true, false);
        Assert.True(Engine.GetInventory().IsLocked());
        Engine.TransitionCommand(GameStateCommand.PlayMode);
        StandIn.RunFrames(3);

        Engine.TransitionCommand(GameStateCommand.StartCinematic);
        Expect(GameState.Cinematic, PlayerInteractivityMode.None, false, false);
        Engine.SetTouchEnabled(true);
        Engine.TransitionCommand(GameStateCommand.OpenInGameMenu);
        Expect(GameState.Cinematic, PlayerInteractivityMode.None, false, false);

        Engine.TransitionCommand(GameStateCommand.ChangeScene);
        Expect(GameState.ChangeScene, PlayerInteractivityMode.None, false, false);
        Engine.TransitionCommand(GameStateCommand.OpenMainMenu);
        Expect(GameState.MainMenu, PlayerInteractivityMode.MainMenuUI, true, false);
        Engine.TransitionCommand(GameStateCommand.PlayMode);
        Assert.Equal(GameState.MainMenu, Game.State);
    }

    static void IntroDrag(string data, bool tutorials)
    {
        PlayAfterTheIntro(data, tutorials);
        GameObjectsState flags = Engine.GetGameObjectsState();
        StandIn.RunFrames(10);
        Assert.False(flags.GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL));
        Transform pivot = Engine.GetPlayerCameraLookAtPivot();
        Vector3 before = pivot.position;

        // A finger put down, moved past the drag threshold, then dragged on, as the touch controller reads a drag.
        Vector2 start = new Vector2(200f, 200f);
        Drag(new Touch { position = start, phase = TouchPhase.Began });
        Drag(new Touch { position = start + new Vector2(40f, 0f), deltaPosition = new Vector2(40f, 0f), phase = TouchPhase.Moved });
        Drag(new Touch { position = start + new Vector2(80f, 0f), deltaPosition = new Vector2(40f, 0f), phase = TouchPhase.Moved });
        Drag(new Touch { position = start + new Vector2(80f, 0f), phase = TouchPhase.Ended });
        StandIn.RunFrames(1);

        Assert.NotEqual(before, pivot.position);
        Assert.Equal(tutorials, flags.GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL));
    }

    static void Drag(Touch touch)
    {
        StandIn.SetTouches(touch);
        StandIn.RunFrames(1);
    }
}
