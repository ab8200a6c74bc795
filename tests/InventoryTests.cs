using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// An item taken by a tap, the inventory panel opened with a two-finger tap, the item chosen in it and used on an
// object by a tap; whether the object takes it (its item list, or all items) or rejects it; the panel's items locked
// in a conversation.
public class InventoryTests
{
    [Fact]
    public void AnItemTakenIsChosenInThePanelAndUsedOnAnObjectThatTakesIt()
    {
        NewProcess.Run(typeof(InventoryTests), nameof(TakeChooseAndUse), Game.NewDataFolder());
    }

    [Fact]
    public void AnObjectRejectsAnItemNotInItsListUnlessItTakesAllItems()
    {
        NewProcess.Run(typeof(InventoryTests), nameof(UseOnObjectsThatRejectOrTakeAll), Game.NewDataFolder());
    }

    [Fact]
    public void InAConversationThePanelOpensWithoutItsItems()
    {
        NewProcess.Run(typeof(InventoryTests), nameof(OpenInAConversation), Game.NewDataFolder());
    }

    // The coffee-cup rack of the smokestack, which takes the empty cup.
    static S13CoffeeCupRackBehaviour Rack()
    {
        S13CoffeeCupRackBehaviour rack = Game.Ahead<S13CoffeeCupRackBehaviour>(INVENTORY_ITEM.CUP_EMPTY);
        rack.cup = new GameObject("cup on the rack");
        rack.cup.transform.position = new Vector3(0f, -50f, 0f);
        rack.cup.AddComponent<MeshRenderer>().enabled = false;
        rack.cup.AddComponent<BoxCollider>().enabled = false;
        rack.coffeeCupAudioSource = rack.gameObject.AddComponent<AudioSource>();
        return rack;
    }

    // Two fingers put down together and lifted, as the touch controller tells it from one finger.
    static void TapWithTwoFingers()
    {
        StandIn.SetTouches(new Touch { position = new Vector2(800f, 500f), phase = TouchPhase.Began },
            new Touch { position = new Vector2(1100f, 500f), fingerId = 1, phase = TouchPhase.Began });
        StandIn.RunFrames(1);
        StandIn.SetTouches(new Touch { position = new Vector2(800f, 500f), phase = TouchPhase.Ended },
            new Touch { position = new Vector2(1100f, 500f), fingerId = 1, phase = TouchPhase.Ended });
        StandIn.RunFrames(2);
    }

    // The item rows of the inventory panel that show (the row template stays hidden), pressed as the event system does.
    static Button[] ItemButtons()
    {
        return GameObject.Find("Inventory Menu").transform.Find("Items").GetComponentsInChildren<Button>();
    }

    static void Press(Button button)
    {
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    static Animator AnimatorOf(string name)
    {
        return GameObject.Find(name).GetComponent<Animator>();
    }

    static void TakeChooseAndUse(string data)
    {
        Game.PlayTheIntro(data, 2f);
        WELVEREX_InventoryUI inventory = Engine.GetInventory();

        // A tap takes the cup: it is in the inventory, the acquisition shows its picture, the panel has its row.
        GetItemBehaviour cup = Game.Ahead<GetItemBehaviour>();
        cup.item = INVENTORY_ITEM.CUP_EMPTY;
        cup.objectStateFlagId = FLAG_STATE_ID.S11_COFFEE_CUP_TAKEN;
        Game.Tap(cup);
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.CUP_EMPTY));
        Assert.True(AnimatorOf("Item Acquisition").GetBool("ShowTrigger"));
        Assert.Same(INVENTORY_ITEM.CUP_EMPTY.GetSprite(), GameObject.Find("Item Acquisition").GetComponentInChildren<Image>().sprite);
        Assert.Single(ItemButtons());

        // Two fingers open the panel, and again close it; open, a press on the cup's row chooses it, closes the panel
        // and shows the choice.
        TapWithTwoFingers();
        Animator panel = AnimatorOf("Inventory Menu");
        Assert.True(panel.GetBool("OpenMenuBool"));
        Assert.Equal(GameState.InGameMenu, Game.State);
        TapWithTwoFingers();
        Assert.False(panel.GetBool("OpenMenuBool"));
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 1));
        TapWithTwoFingers();
        Press(ItemButtons()[0]);
        Assert.Equal(INVENTORY_ITEM.CUP_EMPTY, inventory.GetSelectedItem());
        Assert.False(panel.GetBool("OpenMenuBool"));
        Animator selection = AnimatorOf("Item Selection");
        Assert.True(selection.GetBool("OpenMenuBool"));
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 1));

        // A tap on the rack puts the cup on it: out of the inventory and its panel, the choice cleared.
        S13CoffeeCupRackBehaviour rack = Rack();
        Game.Tap(rack);
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY));
        Assert.True(rack.cup.GetComponent<MeshRenderer>().enabled);
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.CUP_EMPTY));
        Assert.Equal(INVENTORY_ITEM.NULL, inventory.GetSelectedItem());
        Assert.False(selection.GetBool("OpenMenuBool"));
        Assert.Empty(ItemButtons());
    }

    static void UseOnObjectsThatRejectOrTakeAll(string data)
    {
        Game.PlayTheIntro(data, 2f);
        WELVEREX_InventoryUI inventory = Engine.GetInventory();
        Animator selection = AnimatorOf("Item Selection");
        inventory.AddItem(INVENTORY_ITEM.FISH_BOWL_EMPTY);
        S13CoffeeCupRackBehaviour rack = Rack();

        // The fish bowl is not in the rack's list: rejected, the choice cleared, the bowl kept, the rack untouched.
        inventory.SelectItem(INVENTORY_ITEM.FISH_BOWL_EMPTY);
        Assert.True(selection.GetBool("OpenMenuBool"));
        Game.Tap(rack);
        Assert.True(AnimatorOf("Item Rejection").GetBool("RejectTrigger"));
        Assert.Equal(INVENTORY_ITEM.NULL, inventory.GetSelectedItem());
        Assert.False(selection.GetBool("OpenMenuBool"));
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.FISH_BOWL_EMPTY));

        // An object that takes all items hands any item to its behaviour (the rack does nothing with a bowl).
        StandIn.SetField(rack.GetComponent<InteractiveObject>(), "m_AcceptAllInventoryItems", true);
        AnimatorOf("Item Rejection").ResetTrigger("RejectTrigger");
        inventory.SelectItem(INVENTORY_ITEM.FISH_BOWL_EMPTY);
        Game.Tap(rack);
        Assert.False(AnimatorOf("Item Rejection").GetBool("RejectTrigger"));
        Assert.Equal(INVENTORY_ITEM.FISH_BOWL_EMPTY, inventory.GetSelectedItem());
    }

    static void OpenInAConversation(string data)
    {
        Game.PlayTheIntro(data, 2f);
        // No wait for the acquisition: it plays beside the game.
        Assert.Equal(0f, Engine.GetInventory().AddItem(INVENTORY_ITEM.CUP_EMPTY));

        Engine.TransitionCommand(GameStateCommand.StartConversation);
        TapWithTwoFingers();
        Assert.True(AnimatorOf("Inventory Menu").GetBool("OpenMenuBool"));
        Assert.False(GameObject.Find("Inventory Menu").transform.Find("Items").gameObject.activeSelf);
        Assert.Empty(ItemButtons());
        Assert.Equal(INVENTORY_ITEM.NULL, Engine.GetInventory().GetSelectedItem());
    }
}
