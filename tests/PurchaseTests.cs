using System.Reflection;
using Brisatec.IAP;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The main menu's purchase panel asks the store for the full edition (Engine.InitialisePurchase → IAPManager);
// the store stand-in answers unpaid, so nothing is unlocked. Engine.HasProduct answers true as written: the main menu
// hides its purchase button, and the panel opens on the game's SHOW_PURCHASE_PANEL signal (the scene gate's).
public class PurchaseTests
{
    [Fact]
    public void AnUnpaidPurchaseFailsAndUnlocksNothing()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(Game), nameof(Game.FirstStart), data);
        NewProcess.Run(typeof(PurchaseTests), nameof(Purchase), data);
    }

    [Fact]
    public void WithoutTheStoreThePanelShowsTheNetworkFailureAndBuysNothing()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(Game), nameof(Game.FirstStart), data);
        NewProcess.Run(typeof(PurchaseTests), nameof(NoStore), data);
    }

    // Whether the IAP manager holds the full edition (Engine keeps it private).
    static bool ProductStatus()
    {
        FieldInfo manager = typeof(Engine).GetField("m_IAPManager", BindingFlags.Instance | BindingFlags.NonPublic);
        return ((IAPManager)manager.GetValue(Object.FindObjectOfType<Engine>())).productStatus;
    }

    static bool Shown(string part)
    {
        return GameObject.Find("Purchase").transform.Find(part).gameObject.activeSelf;
    }

    static void Purchase(string data)
    {
        Game.MainMenu(data);
        Assert.True(Engine.IAPHasInitialized);
        Assert.False(ProductStatus());
        Assert.False(GameObject.Find("Main").transform.Find("Purchase Button").gameObject.activeSelf);

        MessageKit.post(ENGINE_EVENTS.SHOW_PURCHASE_PANEL);
        Assert.False(Game.IsOpen("Main"));
        Assert.True(Shown("Panel"));
        Assert.True(Shown("Buy Panel"));
        Assert.False(Shown("Network Failure Panel"));

        // The store fails the purchase: no full edition, and no licence kept for the next start.
        Assert.Contains("OnPurchaseFailed", MenuTests.Output(() => Game.Press("Purchase/Buy Button")));
        Assert.False(ProductStatus());
        Assert.False(PlayerPrefs.HasKey("Seed"));

        Game.Press("Purchase/Close Button");
        Assert.False(Shown("Panel"));
        Assert.True(Game.IsOpen("Main"));
    }

    static void NoStore(string data)
    {
        Game.Boot(data);
        StandInStore.FailInitialization(InitializationFailureReason.PurchasingUnavailable);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
        Assert.False(Engine.IAPHasInitialized);

        MessageKit.post(ENGINE_EVENTS.SHOW_PURCHASE_PANEL);
        Assert.True(Shown("Network Failure Panel"));
        Assert.False(Shown("Buy Panel"));

        // The buy button reaches no store.
        Assert.Contains("has not initialized", MenuTests.Output(() => Game.Press("Purchase/Buy Button")));
        Assert.False(ProductStatus());
    }
}
