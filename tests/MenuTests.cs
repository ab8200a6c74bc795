using System;
using System.IO;
using Brisatec.Inputs;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu's achievements button (Google Play Games' screen) and the achievements scene's rows. The exit
// button, which ends the host. The in-game inventory panel's sub-panels (tasks, settings, help) and its way back
// to the main menu.
public class MenuTests
{
    [Fact]
    public void TheAchievementsButtonAsksPlayGamesAndTheAchievementsSceneListsEachAchievementWithItsState()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(MenuTests), nameof(EarnAnAchievement), data);
        NewProcess.Run(typeof(MenuTests), nameof(Achievements), data);
    }

    [Fact]
    public void TheExitButtonQuitsAndTheHostStops()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(Game), nameof(Game.FirstStart), data);
        NewProcess.Run(typeof(MenuTests), nameof(Exit), data);
    }

    [Fact]
    public void TheInventoryPanelSwitchesItsPanelsAndGoesBackToTheMainMenuWithTheSceneSave()
    {
        NewProcess.Run(typeof(MenuTests), nameof(InventoryPanels), Game.NewDataFolder());
    }

    #region Helpers

    // What the game prints while the action runs.
    internal static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    #endregion

    static void EarnAnAchievement(string data)
    {
        Game.FirstStart(data);
        WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.UNLOCK_TRAP_DOOR);
    }

    // The achievements scene: its _INIT lists the achievements with rows made from the row prefab, under a scroll.
    static void RegisterAchievementsScene()
    {
        StandIn.RegisterPrefab("Achievement Row", () =>
        {
            AchievementBehaviour row = Scenes.Make<AchievementBehaviour>("Achievement Row");
            row.titleTextMesh = Scenes.Make<TextMesh>("Title", row.transform);
            row.descriptionTextMesh = Scenes.Make<TextMesh>("Description", row.transform);
            row.tickSpriteRenderer = Scenes.Make<SpriteRenderer>("Tick", row.transform);
            row.progressBarSystem = Scenes.Make("Progress Bar", row.transform);
            row.progressBarPivot = Scenes.Make("Pivot", row.progressBarSystem.transform).transform;
            row.progressBarMeshRenderer = Scenes.Make<MeshRenderer>("Bar", row.progressBarPivot);
            return row.gameObject;
        });
        Game.RegisterScene(SCENE.ACHIEVEMENTS_MENU, init =>
        {
            AchievementMenu menu = init.AddComponent<AchievementMenu>();
            menu.menuCamera = Scenes.Make<Camera>("Menu Camera");
            menu.menuCamera.enabled = false;
            menu.achievementPrefab = Resources.Load<GameObject>("Achievement Row");
            menu.achievementParent = Scenes.Make("Achievements").transform;
            menu.creditsScroll = menu.achievementParent.gameObject.AddComponent<CreditsScroll>();
            Scenes.Make<AchievementsMenuManager>("Achievements Menu Manager");
        });
    }

    static void Achievements(string data)
    {
        Game.MainMenu(data);

        // On Android the button asks Google Play Games for its achievements screen; the main menu stays as it is.
        Assert.Contains("Google Play Games is not available", Output(() => Game.Press("Achievements Button")));
        Assert.True(Game.IsOpen("Main"));
        Assert.Equal(GameState.MainMenu, Game.State);

        RegisterAchievementsScene();
        Engine.GetSceneManager().ChangeScene(SCENE.ACHIEVEMENTS_MENU, LOCATION.DEFAULT_LOCATION, false);
        Transform rows = null;
        Assert.True(Game.RunUntil(() => (rows = GameObject.Find("Achievements")?.transform) != null && rows.childCount > 0));
        Assert.Same(GameObject.Find("Menu Camera").GetComponent<Camera>(), Engine.GetActiveCamera());

        // A row per achievement, in their order: the earned one ticked with its "done" text, the others with what to do;
        // chapter 1's bar shows the share the trap door gave it, chapter 2's shows none.
        WELVEREX_Achievement[] achievements = WELVEREX_AchievementManager.GetAchievements();
        Assert.Equal(achievements.Length, rows.childCount);
        AchievementBehaviour Row(ACHIEVEMENT_ID id)
        {
            return rows.GetChild(Array.FindIndex(achievements, a => a.id == id.ToString())).GetComponent<AchievementBehaviour>();
        }
        AchievementBehaviour trapDoor = Row(ACHIEVEMENT_ID.UNLOCK_TRAP_DOOR);
        Assert.Equal("Unlocking", trapDoor.titleTextMesh.text);
        Assert.Equal("You unlocked the trap door.", trapDoor.descriptionTextMesh.text);
        Assert.True(trapDoor.tickSpriteRenderer.enabled);
        Assert.False(trapDoor.progressBarSystem.activeSelf);
        AchievementBehaviour chapter1 = Row(ACHIEVEMENT_ID.CHAPTER_1_COMPLETED);
        Assert.Equal("Complete chapter 1.", chapter1.descriptionTextMesh.text);
        Assert.False(chapter1.tickSpriteRenderer.enabled);
        Assert.True(chapter1.progressBarSystem.activeSelf);
        Assert.True(chapter1.progressBarMeshRenderer.enabled);
        Assert.False(Row(ACHIEVEMENT_ID.CHAPTER_2_COMPLETED).progressBarMeshRenderer.enabled);

        // Closing the menu (a controller's back) returns to the main menu.
        InputManager.OnCloseMenu();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
    }

    static void Exit(string data)
    {
        Game.MainMenu(data);
        Game.Press("Main/Exit Button");
        Assert.True(StandIn.QuitRequested);

        // The host's frame loop ends at once.
        int frame = Time.frameCount;
        Assert.True(Program.Run(10f));
        Assert.Equal(frame, Time.frameCount);
    }

    static void InventoryPanels(string data)
    {
        Game.PlayTheIntro(data, 2f);
        string save = Path.Combine(data, "Settings", "sgf0");
        string[] intro = File.ReadAllLines(save);
        Assert.Contains("SCENE#TREE_OF_LIFE_INTRO", intro);
        GameMenuManager manager = UnityEngine.Object.FindObjectOfType<GameMenuManager>();

        InputManager.OnInventoryMenuToggle();
        Assert.True(Game.IsOpen("Inventory Menu"));
        Assert.Equal(GameMenuState.Inventory, manager.State);

        // The task list, then the settings in its place.
        Game.Press("Inventory Menu/Task Button");
        Assert.True(Game.IsOpen("Task Menu"));
        Game.Press("Inventory Menu/Settings Button");
        Assert.True(Game.IsOpen("Inventory Menu/Settings Menu"));
        Assert.False(Game.IsOpen("Task Menu"));

        // The help in its place, shown until its close button.
        Game.Press("Inventory Menu/Help Button");
        Assert.False(Game.IsOpen("Inventory Menu/Settings Menu"));
        StandIn.RunFrames(1);
        Assert.True(GameObject.Find("Help Menu").GetComponent<InventoryHelpMenu>().IsOpen);
        Game.Press("Help Menu/Close Button");
        StandIn.RunFrames(1);
        Assert.False(GameObject.Find("Help Menu").GetComponent<InventoryHelpMenu>().IsOpen);

        // Back to the main menu: the panel closes and frees the menus for the next game; the change to a menu scene
        // writes no save (SceneManager saves on arriving in a game scene), so the save is the intro's, to continue.
        Game.Press("Inventory Menu/Main Menu Button");
        Assert.False(Game.IsOpen("Inventory Menu"));
        Assert.Equal(GameMenuState.None, manager.State);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
        Assert.Equal(intro, File.ReadAllLines(save));
        Assert.Equal("Continue", GameObject.Find("Play Button Text").GetComponent<Text>().text);
    }
}
