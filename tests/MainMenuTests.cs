using System.IO;
using System.Linq;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// The main menu of a later start: a new game, the saved game continued, a chapter chosen, the progress
// reset by holding a finger down on the reset panel.
public class MainMenuTests
{
    [Fact]
    public void WithoutASaveThePlayButtonStartsANewGameOnce()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(MainMenuTests), nameof(FirstStartWithoutASave), data);
        NewProcess.Run(typeof(MainMenuTests), nameof(NewGame), data);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ThePlayButtonContinuesTheSavedSceneOrBeginsTheLevelOfASaveWithoutOne(bool sceneSaved)
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(MainMenuTests), nameof(PlayIntoChapterTwo), data, sceneSaved);
        NewProcess.Run(typeof(MainMenuTests), nameof(Continue), data, sceneSaved);
    }

    [Fact]
    public void AnUnlockedChapterBeginsItsLevelALockedOneDoesNothing()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(MainMenuTests), nameof(PlayIntoChapterTwo), data, true);
        NewProcess.Run(typeof(MainMenuTests), nameof(ChooseAChapter), data);
    }

    [Fact]
    public void HoldingTheResetPanelThreeSecondsDeletesTheSavesAndLocksTheChapters()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(MainMenuTests), nameof(PlayIntoChapterTwo), data, true);
        NewProcess.Run(typeof(MainMenuTests), nameof(ResetTheGame), data);
    }

    [Fact]
    public void AFingerLiftedBeforeThreeSecondsOrTheCloseButtonResetsNothing()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(MainMenuTests), nameof(PlayIntoChapterTwo), data, true);
        NewProcess.Run(typeof(MainMenuTests), nameof(CancelTheReset), data);
    }

    #region Launches

    static void FirstStartWithoutASave(string data)
    {
        Game.FirstStart(data);
        IOManager.DeleteSaveGameFiles();
    }

    // A first start, then chapter 2 begun on the cliff: an item taken, a flag set, a task given and one completed, and
    // the game saved by the change to the desert. Without sceneSaved, the save loses its SCENE line (an older save).
    static void PlayIntoChapterTwo(string data, bool sceneSaved)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.CLIFF);
        Game.RegisterScene(SCENE.DESERT);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_2);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));

        Engine.GetInventory().AddItem(INVENTORY_ITEM.CUP_WATER, false);
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_WORM_TAKEN);
        Engine.GetTaskManager().AddTask(TASK.LEVEL2_WAKE_UP_JO, false);
        Engine.GetTaskManager().CompleteTask(TASK.LEVEL2_FIND_OUT_ABOUT_U, false);
        Engine.GetSceneManager().ChangeScene(SCENE.DESERT, LOCATION.DEFAULT_LOCATION);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT) && Game.State == GameState.Play, 10));

        string game = Path.Combine(data, "Settings", "sgf" + (int)LEVEL.LEVEL_2);
        Assert.Contains("SCENE#DESERT", File.ReadAllLines(game));
        if (!sceneSaved)
        {
            File.WriteAllLines(game, File.ReadAllLines(game).Where(line => !line.StartsWith("SCENE#")));
        }
    }

    static void NewGame(string data)
    {
        MainMenu(data);
        Game.Press("Play Button");
        Game.Press("Play Button");
        Assert.False(Engine.IsTouchEnabled());

        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO), 10));
        Assert.Equal(LEVEL.INTRO, LevelManager.CurrentLevel);
        Assert.Equal(new[] { "NewGame" }, Settings());
        Assert.True(IOManager.RestoreFileExists());
    }

    static void Continue(string data, bool sceneSaved)
    {
        MainMenu(data);
        Game.RegisterScene(SCENE.CLIFF);
        Game.RegisterScene(SCENE.DESERT);
        Game.Press("Play Button");

        SCENE scene = sceneSaved ? SCENE.DESERT : SCENE.CLIFF;
        Assert.True(Game.RunUntil(() => Game.InScene(scene) && Game.State == GameState.Play, 10));
        Assert.Equal(LEVEL.LEVEL_2, LevelManager.CurrentLevel);
        if (sceneSaved)
        {
            Assert.Equal(new[] { "ContinueGame" }, Settings());
            Assert.True(Engine.GetInventory().IsItemExists(INVENTORY_ITEM.CUP_WATER));
            Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_WORM_TAKEN));
            TaskManager tasks = Engine.GetTaskManager();
            Assert.Equal(new[] { "LEVEL2_WAKE_UP_JO", "LEVEL2_FIND_OUT_ABOUT_U" }, Enumerable.Range(0, tasks.GetArrayListSize()).Select(tasks.GetArrayListsItemToString));
            Assert.Equal("LEVEL2_FIND_OUT_ABOUT_U", Assert.Single(Enumerable.Range(0, tasks.GetCompletedArrayListSize()).Select(tasks.GetCompletedArrayListsItemToString)));
            Assert.DoesNotContain(AnalyticsService.Sent, e => e.Key == "GameProgress");
        }
        else
        {
            // The level begun afresh: what the save kept is gone, the level's first flags are set.
            Assert.Empty(Settings());
            Assert.Equal(0, WELVEREX_Inventory.GetItemsCount());
            Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_WORM_TAKEN));
            Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
            Assert.Contains(AnalyticsService.Sent, e => e.Key == "GameProgress" && (string)e.Value["progress"] == "Chapter02_01Chap2Begin");
        }
    }

    static void ChooseAChapter(string data)
    {
        MainMenu(data);
        Game.RegisterScene(SCENE.CLIFF);
        Game.Press("Chapters Button");
        Assert.True(Game.IsOpen("Chapters"));
        Assert.False(Game.IsOpen("Main"));

        // A panel per chapter of the chapter settings: chapter 2 was begun, the others are locked.
        ChapterPanel[] panels = Panels();
        Assert.Equal(new[] { "1", "2", "3", "4" }, panels.Select(p => Part(p, "Number").GetComponent<Text>().text));
        Assert.Equal(new[] { true, false, true, true }, panels.Select(Locked));

        Press(panels[0]);
        StandIn.RunSeconds(2f);
        Assert.True(Game.InScene(SCENE.MAIN_MENU));
        Assert.DoesNotContain(AnalyticsService.Sent, e => e.Key == "ChapterSelection");

        Press(panels[1]);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));
        Assert.Equal(LEVEL.LEVEL_2, LevelManager.CurrentLevel);
        Assert.Equal(0, WELVEREX_Inventory.GetItemsCount());
        Assert.Equal("Chapter02", (string)Assert.Single(AnalyticsService.Sent, e => e.Key == "ChapterSelection").Value["chapter"]);
    }

    static void ResetTheGame(string data)
    {
        OpenTheResetPanel(data);
        Assert.True(File.Exists(Path.Combine(data, "Settings", "sgf" + (int)LEVEL.LEVEL_2)));
        ChapterPanel chapterTwo = Panels()[1];
        Assert.False(Locked(chapterTwo));

        Finger(TouchPhase.Began);
        Finger(TouchPhase.Stationary, 3f);
        Assert.Equal("The game has been reset.", Text("Message Text"));
        Assert.Equal(1f, GameObject.Find("Reset/Disc").GetComponent<Image>().fillAmount);
        Assert.Equal(new[] { "sgf" }, Directory.GetFiles(Path.Combine(data, "Settings"), "sgf*").Select(Path.GetFileName));
        string[] settings = Game.Save(data, LEVEL.SETTINGS);
        Assert.Contains("INTRO#0", settings);
        Assert.Contains("LEVEL_2#0", settings);
        Assert.True(Locked(chapterTwo));
        Assert.False(Part(chapterTwo, "Title").gameObject.activeSelf);

        // The panel gives way to the settings after a while.
        Finger(TouchPhase.Ended);
        Assert.True(Game.RunUntil(() => !Game.IsOpen("Reset"), 3));
        Assert.True(Game.IsOpen("Settings"));
    }

    static void CancelTheReset(string data)
    {
        OpenTheResetPanel(data);
        Image disc = GameObject.Find("Reset/Disc").GetComponent<Image>();

        // Two holds of two seconds: each fills the disc two thirds, and lifting the finger empties it.
        for (int i = 0; i < 2; i++)
        {
            Finger(TouchPhase.Began);
            Finger(TouchPhase.Stationary, 2f);
            Assert.Equal(2f / 3f, disc.fillAmount, 1);
            Finger(TouchPhase.Ended);
            Assert.Equal(0f, disc.fillAmount);
        }

        Game.Press("Reset/Close Button");
        Assert.Equal("Reset cancelled.", Text("Message Text"));
        Assert.True(Game.RunUntil(() => !Game.IsOpen("Reset"), 1));
        Assert.True(Game.IsOpen("Settings"));
        Assert.True(File.Exists(Path.Combine(data, "Settings", "sgf" + (int)LEVEL.LEVEL_2)));
        Assert.Equal(1, LevelManager.GetLevelStatus(LEVEL.LEVEL_2));
        Assert.False(Locked(Panels()[1]));
    }

    #endregion

    #region Helpers

    // A later start, on the main menu.
    static void MainMenu(string data)
    {
        Game.MainMenu(data);
        AnalyticsService.Sent.Clear();
    }

    // The main menu's settings, then their reset button, until its panel shows.
    static void OpenTheResetPanel(string data)
    {
        MainMenu(data);
        Game.Press("Main/Settings Button");
        Game.Press("Settings/Reset Button");
        Assert.True(Game.IsOpen("Reset"));
        Assert.False(Game.IsOpen("Settings"));
        Assert.True(Game.RunUntil(() => GameObject.Find("Reset").GetComponent<ResetPanel>().IsOpen, 1));
        Assert.Equal("Reset the game? All progress will be lost.", Text("Message Text"));
    }

    // One finger in the phase for a frame, or for the seconds.
    static void Finger(TouchPhase phase, float seconds = 0f)
    {
        Touch touch = new Touch { position = new Vector2(100f, 100f), phase = phase, tapCount = 1 };
        for (float held = 0f; held < seconds || held == 0f; held += Program.FRAME_TIME)
        {
            StandIn.SetTouches(touch);
            StandIn.RunFrames(1, Program.FRAME_TIME);
        }
    }

    // The chapters menu's panels, in the order of the chapter settings (the inactive template left out).
    static ChapterPanel[] Panels()
    {
        return GameObject.Find("Chapters/Chapters").GetComponentsInChildren<ChapterPanel>();
    }

    static bool Locked(ChapterPanel panel)
    {
        return Part(panel, "Lock").gameObject.activeSelf;
    }

    static Transform Part(ChapterPanel panel, string name)
    {
        return panel.transform.Find(name);
    }

    static void Press(Component button)
    {
        button.GetComponent<Button>().onClick.Invoke();
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    // The actions of the "Settings" analytics events sent.
    static string[] Settings()
    {
        return AnalyticsService.Sent.Where(e => e.Key == "Settings").Select(e => (string)e.Value["action"]).ToArray();
    }

    #endregion
}
