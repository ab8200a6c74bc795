using Brisatec.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// M6: the main menu's info panel (InfoMenu): its buttons open the game's links and e-mail through URLManager (the
// addresses of Settings/URLs), the credits panel, and the edition and version from AppSettings; the panels hand the
// menu back to each other as they close.
public class InfoMenuTests
{
    [Fact]
    public void InfoButtonsOpenTheLinksTheEmailAndTheCredits()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(InfoMenuTests), nameof(FirstStart), data);
        NewProcess.Run(typeof(InfoMenuTests), nameof(Info), data);
    }

    [Fact]
    public void TheMainMenuTakesNoOtherButtonUntilTheInfoPanelHasClosed()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(InfoMenuTests), nameof(FirstStart), data);
        NewProcess.Run(typeof(InfoMenuTests), nameof(MainMenuWaitsForInfo), data);
    }

    static void FirstStart(string data)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO)));
    }

    // A later start, on the main menu.
    static void MainMenu(string data)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
        Assert.True(IsOpen("Main"));
    }

    static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    // Whether the menu's Animator is told to show it.
    static bool IsOpen(string menu)
    {
        return GameObject.Find(menu).GetComponent<Animator>().GetBool("OpenMenuBool");
    }

    static void Info(string data)
    {
        MainMenu(data);
        Press("Info Button");
        Assert.True(IsOpen("Info"));
        Assert.False(IsOpen("Main"));
        Assert.Equal("Full Edition v.3.1", GameObject.Find("Version Text").GetComponent<Text>().text);

        foreach (string button in new[] { "Welverex Button", "Home Page Button", "Rating Button", "Facebook Button", "Twitter Button", "Ask Us Anything Button" })
        {
            Press(button);
        }
        Assert.Equal(new[]
        {
            "https://www.beyondthosehills.com", "https://www.zalvonia.com", "https://apps.apple.com/app/beyondthosehills",
            "https://www.facebook.com/beyondthosehills", "https://twitter.com/beyondthosehills", "mailto:info@beyondthosehills.com"
        }, StandIn.OpenedUrls);

        // The credits take the info panel's place, and give it back when closed.
        Press("Credits Button");
        Assert.True(IsOpen("Credits"));
        Assert.False(IsOpen("Info"));
        Press("Credits/Close Button");
        Assert.False(IsOpen("Credits"));
        Assert.True(IsOpen("Info"));
        Assert.False(IsOpen("Main"));

        Press("Info/Close Button");
        Assert.False(IsOpen("Info"));
        Assert.True(IsOpen("Main"));
    }

    static void MainMenuWaitsForInfo(string data)
    {
        MainMenu(data);
        Press("Info Button");
        // The main menu's buttons are still there under the info panel: the settings button does nothing now.
        Press("Main/Settings Button");
        Assert.False(IsOpen("Settings"));

        Press("Info/Close Button");
        Press("Main/Settings Button");
        Assert.True(IsOpen("Settings"));
        Assert.False(IsOpen("Main"));
    }
}
