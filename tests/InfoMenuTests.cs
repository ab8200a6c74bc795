using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu's info panel (InfoMenu): its buttons open the game's links and e-mail through URLManager (the
// addresses of Settings/URLs), the credits panel, and the edition and version from AppSettings; the panels hand the
// menu back to each other as they close.
public class InfoMenuTests
{
    [Fact]
    public void InfoButtonsOpenTheLinksTheEmailAndTheCredits()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(Game), nameof(Game.FirstStart), data);
        NewProcess.Run(typeof(InfoMenuTests), nameof(Info), data);
    }

    [Fact]
    public void TheMainMenuTakesNoOtherButtonUntilTheInfoPanelHasClosed()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(Game), nameof(Game.FirstStart), data);
        NewProcess.Run(typeof(InfoMenuTests), nameof(MainMenuWaitsForInfo), data);
    }

    // A later start, on the main menu.
    static void MainMenu(string data)
    {
        Game.MainMenu(data);
        Assert.True(Game.IsOpen("Main"));
    }

    static void Info(string data)
    {
        MainMenu(data);
        Game.Press("Info Button");
        Assert.True(Game.IsOpen("Info"));
        Assert.False(Game.IsOpen("Main"));
        Assert.Equal("Full Edition v.3.1", GameObject.Find("Version Text").GetComponent<Text>().text);

        foreach (string button in new[] { "Welverex Button", "Home Page Button", "Rating Button", "Facebook Button", "Twitter Button", "Ask Us Anything Button" })
        {
            Game.Press(button);
        }
        Assert.Equal(new[]
        {
            "https://www.beyondthosehills.com", "https://www.zalvonia.com", "https://apps.apple.com/app/beyondthosehills",
            "https://www.facebook.com/beyondthosehills", "https://twitter.com/beyondthosehills", "mailto:info@beyondthosehills.com"
        }, StandIn.OpenedUrls);

        // The credits take the info panel's place, and give it back when closed.
        Game.Press("Credits Button");
        Assert.True(Game.IsOpen("Credits"));
        Assert.False(Game.IsOpen("Info"));
        Game.Press("Credits/Close Button");
        Assert.False(Game.IsOpen("Credits"));
        Assert.True(Game.IsOpen("Info"));
        Assert.False(Game.IsOpen("Main"));

        Game.Press("Info/Close Button");
        Assert.False(Game.IsOpen("Info"));
        Assert.True(Game.IsOpen("Main"));
    }

    static void MainMenuWaitsForInfo(string data)
    {
        MainMenu(data);
        Game.Press("Info Button");
        // The main menu's buttons are still there under the info panel: the settings button does nothing now.
        Game.Press("Main/Settings Button");
        Assert.False(Game.IsOpen("Settings"));

        Game.Press("Info/Close Button");
        Game.Press("Main/Settings Button");
        Assert.True(Game.IsOpen("Settings"));
        Assert.False(Game.IsOpen("Main"));
    }
}
