using UnityEngine;
using Xunit;

// A tap on the screen reaches a world object as the player's finger does (touch → TouchInputController →
// InputManager.OnWorldAction → InteractWithWorld's raycast from the active camera → InteractiveObject.Behave → its
// behaviour); the tap indicator; taps that stop before the world (a cinematic, the dialog balloon); a tap on nothing
// with an item selected.
public class TapTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ATapOnAWorldObjectRunsItsBehaviourAndShowsTheTapIndicatorWhenItIsOn(bool tapIndicator)
    {
        NewProcess.Run(typeof(TapTests), nameof(TapAnObject), Game.NewDataFolder(), tapIndicator);
    }

    [Fact]
    public void NoTapReachesTheWorldInACinematicOrThroughTheDialogBalloonWhichItHides()
    {
        NewProcess.Run(typeof(TapTests), nameof(TapsStoppedBeforeTheWorld), Game.NewDataFolder());
    }

    [Fact]
    public void ATapOnNothingOrOnAnObjectThatIsNotInteractiveRejectsTheSelectedItem()
    {
        NewProcess.Run(typeof(TapTests), nameof(TapNothingWithAnItem), Game.NewDataFolder());
    }

    // An interactive object with a collider on the interactive layer at the position, that sets the flag when tapped.
    static GameObject FlagObject(Vector3 position, FLAG_STATE_ID flag)
    {
        GameObject target = Game.Tappable("target", position);
        Game.Interactive(target.AddComponent<ChangeObjectStateFlag>()).objectStateFlagId = flag;
        return target;
    }

    static void TapAnObject(string data, bool tapIndicator)
    {
        Game.PlayTheIntro(data, 2f);
        Engine.SetTapIndicatorEnabled(tapIndicator);
        Camera camera = Engine.GetActiveCamera();
        GameObject lamp = FlagObject(camera.transform.position + camera.transform.forward * 3f, FLAG_STATE_ID.S11_LAMP_ON);

        Vector3 point = camera.WorldToScreenPoint(lamp.transform.position);
        StandIn.Tap(point);
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON), 1));

        GameObject indicator = GameObject.Find("Tap Indicator");
        Assert.Equal(tapIndicator, indicator.GetComponent<Animator>().GetBool("TapTrigger"));
        Vector3 shownAt = tapIndicator ? new Vector3(point.x, point.y, 0f) : Vector3.zero;
        Assert.Equal(shownAt, indicator.transform.Find("Animation").position);
    }

    static void TapsStoppedBeforeTheWorld(string data)
    {
        Game.PlayTheIntro(data, 2f);
        GameObjectsState flags = Engine.GetGameObjectsState();
        Camera camera = Engine.GetActiveCamera();
        DialogBalloon balloon = Engine.GetDialogBallon();
        balloon.PopGenericExamine("BALL_COLORFUL");
        StandIn.RunFrames(1);
        GameObject canvas = balloon.transform.Find("Canvas").gameObject;
        Assert.True(canvas.activeSelf);

        // An object right behind the balloon on the screen.
        Vector3 point = Engine.GetGUICamera().WorldToScreenPoint(balloon.colliders[2].transform.position);
        FlagObject(camera.ScreenToWorldPoint(new Vector3(point.x, point.y, 3f)), FLAG_STATE_ID.S11_LAMP_ON);

        // In a cinematic the tap reaches nothing, the balloon included.
        Engine.TransitionCommand(GameStateCommand.StartCinematic);
        StandIn.Tap(point);
        StandIn.RunFrames(4);
        Assert.True(canvas.activeSelf);
        Assert.False(flags.GetState(FLAG_STATE_ID.S11_LAMP_ON));

        // Back in Play, the tap on the balloon hides it and goes no further.
        Engine.TransitionCommand(GameStateCommand.PlayMode);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 1));
        StandIn.Tap(point);
        StandIn.RunFrames(4);
        Assert.False(canvas.activeSelf);
        Assert.False(flags.GetState(FLAG_STATE_ID.S11_LAMP_ON));

        // With the balloon gone the same tap reaches the object.
        StandIn.Tap(point);
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S11_LAMP_ON), 1));
    }

    static void TapNothingWithAnItem(string data)
    {
        Game.PlayTheIntro(data, 2f);
        WELVEREX_InventoryUI inventory = Engine.GetInventory();
        Animator rejection = GameObject.Find("Item Rejection").GetComponent<Animator>();
        inventory.AddItem(INVENTORY_ITEM.CUP_EMPTY);

        // Nothing under the finger: the item goes back, the rejection shown where the finger was.
        inventory.SelectItem(INVENTORY_ITEM.CUP_EMPTY);
        Vector2 corner = new Vector2(10f, 10f);
        StandIn.Tap(corner);
        Assert.True(Game.RunUntil(() => inventory.GetSelectedItem() == INVENTORY_ITEM.NULL, 1));
        Assert.True(rejection.GetBool("RejectTrigger"));
        Assert.Equal(new Vector3(corner.x, corner.y, 0f), rejection.transform.Find("Animation").position);
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.CUP_EMPTY));

        // A wall that is no interactive object: the same.
        rejection.ResetTrigger("RejectTrigger");
        Camera camera = Engine.GetActiveCamera();
        GameObject wall = new GameObject("wall");
        wall.transform.position = camera.transform.position + camera.transform.forward * 3f;
        wall.AddComponent<BoxCollider>();
        inventory.SelectItem(INVENTORY_ITEM.CUP_EMPTY);
        StandIn.Tap(camera.WorldToScreenPoint(wall.transform.position));
        Assert.True(Game.RunUntil(() => inventory.GetSelectedItem() == INVENTORY_ITEM.NULL, 1));
        Assert.True(rejection.GetBool("RejectTrigger"));
    }
}
