using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Brisatec.Inputs;
using Xunit;

// The settings panels' toggles (tutorial, invert look, tap indicator in the main menu; the last two in the
// inventory panel) set the engine's settings and write them to the settings file at once; the next start restores
// them, and the panel shows them when opened.
public class SettingsMenuTests
{
    [Fact]
    public void MainMenuTogglesAreSavedAndTheNextStartRestoresThem()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(Game), nameof(Game.FirstStart), data);
        NewProcess.Run(typeof(SettingsMenuTests), nameof(ToggleInTheMainMenu), data);
        NewProcess.Run(typeof(SettingsMenuTests), nameof(StartWithTheToggledSettings), data);
    }

    [Fact]
    public void InGameTogglesAreSaved()
    {
        NewProcess.Run(typeof(SettingsMenuTests), nameof(ToggleInGame), Game.NewDataFolder());
    }

    static Toggle ToggleOf(string name)
    {
        return GameObject.Find(name).GetComponent<Toggle>();
    }

    // A click on the toggle, as the event system passes it.
    static void Click(Toggle toggle)
    {
        toggle.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    static string[] SettingsFile(string data)
    {
        return Game.Save(data, LEVEL.SETTINGS);
    }

    static void ToggleInTheMainMenu(string data)
    {
        Game.MainMenu(data);
        Game.Press("Main/Settings Button");
        Assert.True(Game.IsOpen("Settings"));
        Assert.False(Game.IsOpen("Main"));
        Toggle tutorial = ToggleOf("Settings/Tutorial Toggle");
        Toggle invertLook = ToggleOf("Settings/Invert Look Axis Toggle");
        Toggle tapIndicator = ToggleOf("Settings/Tap Indicator Toggle");
        Assert.True(tutorial.isOn);
        Assert.False(invertLook.isOn);
        Assert.False(tapIndicator.isOn);

        Click(tutorial);
        Click(invertLook);
        Click(tapIndicator);
        Assert.False(Engine.IsTutorialEnabled());
        Assert.True(Engine.GetInvertLookAxis());
        Assert.True(Engine.IsTapIndicatorEnabled());
        string[] settings = SettingsFile(data);
        Assert.Contains("TUTORIAL#False", settings);
        Assert.Contains("INVERT_LOOK_AXIS#True", settings);
        Assert.Contains("TAP_INDICATOR#True", settings);

        Game.Press("Settings/Close Button");
        Assert.False(Game.IsOpen("Settings"));
        Assert.True(Game.IsOpen("Main"));
    }

    static void StartWithTheToggledSettings(string data)
    {
        Game.MainMenu(data);
        Assert.False(Engine.IsTutorialEnabled());
        Assert.True(Engine.GetInvertLookAxis());
        Assert.True(Engine.IsTapIndicatorEnabled());

        Game.Press("Main/Settings Button");
        Assert.False(ToggleOf("Settings/Tutorial Toggle").isOn);
        Assert.True(ToggleOf("Settings/Invert Look Axis Toggle").isOn);
        Assert.True(ToggleOf("Settings/Tap Indicator Toggle").isOn);
    }

    static void ToggleInGame(string data)
    {
        Game.PlayTheIntro(data, 2f);
        // A setting changed since the panel was made (with the HUD): opened, the panel shows the settings as they are.
        Engine.SetInvertLookAxis(true);
        InputManager.OnInventoryMenuToggle();
        Game.Press("Inventory Menu/Settings Button");
        Assert.True(Game.IsOpen("Inventory Menu/Settings Menu"));
        Toggle invertLook = ToggleOf("Inventory Menu/Settings Menu/Invert Look Axis Toggle");
        Toggle tapIndicator = ToggleOf("Inventory Menu/Settings Menu/Tap Indicator Toggle");
        Assert.True(invertLook.isOn);
        Assert.False(tapIndicator.isOn);

        Click(invertLook);
        Click(tapIndicator);
        Assert.False(Engine.GetInvertLookAxis());
        Assert.True(Engine.IsTapIndicatorEnabled());
        string[] settings = SettingsFile(data);
        Assert.Contains("INVERT_LOOK_AXIS#False", settings);
        Assert.Contains("TAP_INDICATOR#True", settings);
    }
}
