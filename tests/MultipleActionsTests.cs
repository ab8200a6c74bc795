using System.Collections.Generic;
using System.Linq;
using Brisatec.Settings;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The room's trap door (S11TrapDoorBehaviour, an elevator down to the cave) tapped opens the HUD's multiple-actions
// panel (MultipleActionsUIManager) with its button and the close button, their sprites from the UI settings; a button
// pressed returns to Play and runs its action; the close button only closes.
public class MultipleActionsTests
{
    [Fact]
    public void TheTrapDoorOffersItsElevatorWhoseButtonReturnsToPlayAndRunsItsAction()
    {
        NewProcess.Run(typeof(MultipleActionsTests), nameof(RideTheTrapDoor), Game.NewDataFolder());
    }

    [Fact]
    public void TheCloseButtonRunsNoActionAndAPanelOpenedAgainShowsOnlyItsOwnButtons()
    {
        NewProcess.Run(typeof(MultipleActionsTests), nameof(CloseThenOpenAgain), Game.NewDataFolder());
    }

    static void RideTheTrapDoor(string data)
    {
        Vector3 trapDoor = TrapDoorInTheRoom(data);

        Tap(trapDoor);
        Assert.True(Panel().GetBool("OpenMenuBool"));
        Assert.True(Engine.GetInventory().IsLocked());
        ActionButton[] buttons = Shown();
        Assert.Equal(new[] { "ElevatorDownActionPanelButton", "CloseActionPanelButton" }, Sprites(buttons));

        // Still locked: the trap door says so once the game is back in Play.
        buttons[0].GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 1));
        Assert.False(Panel().GetBool("OpenMenuBool"));
        Assert.False(Engine.GetInventory().IsLocked());
        Assert.Equal("A trapdoor in the floor.", Game.Balloon().text);
        Assert.True(Engine.IsTouchEnabled());
    }

    static void CloseThenOpenAgain(string data)
    {
        Vector3 trapDoor = TrapDoorInTheRoom(data);

        // A panel of two actions, as a cable car going up or down opens it.
        bool acted = false;
        Engine.OpenMultipleActionsPanel(new MultipleActionsData(
            new MultipleActionsData.ButtonData(UIImageType.CableCarUpActionPanelButton.GetSprite(), () => acted = true),
            new MultipleActionsData.ButtonData(UIImageType.CableCarDownActionPanelButton.GetSprite(), () => acted = true)));
        Assert.Equal(GameState.MultipleActionsPanel, Game.State);
        ActionButton[] buttons = Shown();
        Assert.Equal(new[] { "CableCarUpActionPanelButton", "CableCarDownActionPanelButton", "CloseActionPanelButton" }, Sprites(buttons));

        buttons[2].GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 1));
        Assert.False(Panel().GetBool("OpenMenuBool"));
        Assert.False(acted);

        // The trap door's panel then: its one button in the first's place, the second hidden.
        Tap(trapDoor);
        Assert.Equal(new[] { "ElevatorDownActionPanelButton", "CloseActionPanelButton" }, Sprites(Shown()));
    }

    // A first start played until the intro gives control, level 1 begun in the room and Mii awake (the character
    // intro unsets GAME_INTRO), and the trap door before the camera: where to tap it.
    static Vector3 TrapDoorInTheRoom(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_1);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.GAME_INTRO);

        Camera camera = Engine.GetActiveCamera();
        GameObject door = Scenes.Make("trap door");
        door.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        door.transform.position = camera.transform.position + camera.transform.forward * 3f;
        door.AddComponent<BoxCollider>();
        S11TrapDoorBehaviour behaviour = door.AddComponent<S11TrapDoorBehaviour>();
        Scenes.Set(door.GetComponent<InteractiveObject>(), "behaviour", new InteractiveObjectBehaviour[] { behaviour },
            "tags", new List<string>());
        StandIn.RunFrames(1);
        return door.transform.position;
    }

    static void Tap(Vector3 position)
    {
        StandIn.Tap(Engine.GetActiveCamera().WorldToScreenPoint(position));
        Assert.True(Game.RunUntil(() => Game.State == GameState.MultipleActionsPanel, 1));
    }

    static Animator Panel()
    {
        return GameObject.Find("Multiple Actions/Multiple Actions Panel").GetComponent<Animator>();
    }

    // The panel's buttons shown, in their order.
    static ActionButton[] Shown()
    {
        return GameObject.Find("Multiple Actions/Buttons").GetComponentsInChildren<ActionButton>();
    }

    static string[] Sprites(ActionButton[] buttons)
    {
        return buttons.Select(button => button.GetComponent<Image>().sprite.name).ToArray();
    }
}
