using System.Collections.Generic;
using System.Linq;
using Brisatec.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// Tasks in the task menu and their notices; a level begun by TaskManager (its flags, its unlock, the save, its
// first scene) and the chapter it ends submitted.
public class TaskTests
{
    [Fact]
    public void TasksGivenAndCompletedAreListedAndAnnounced()
    {
        NewProcess.Run(typeof(TaskTests), nameof(CleanThePondThenCallU), Game.NewDataFolder());
    }

    [Fact]
    public void ATaskIsListedAndAnnouncedOnceAndOneCompletedUngivenIsListedTicked()
    {
        NewProcess.Run(typeof(TaskTests), nameof(GiveAndCompleteTwice), Game.NewDataFolder());
    }

    [Fact]
    public void TheIntroEndedBeginsLevelOneInTheRoom()
    {
        NewProcess.Run(typeof(TaskTests), nameof(EndTheIntro), Game.NewDataFolder());
    }

    [Theory]
    [InlineData(LEVEL.LEVEL_1, "Chapter01", SCENE.CLIFF)]
    [InlineData(LEVEL.LEVEL_3, null, SCENE.DUMP)]
    [InlineData(LEVEL.LEVEL_4, "Chapter03", SCENE.MIND_PALACE)]
    public void TheNextLevelSubmitsTheChapterEndedAndLoadsItsFirstScene(LEVEL level, string chapter, SCENE nextScene)
    {
        NewProcess.Run(typeof(TaskTests), nameof(EndALevel), Game.NewDataFolder(), (int)level, chapter, (int)nextScene);
    }

    [Fact]
    public void LevelOneBegunFromTheCliffLeavesTheIntroCinematicToPlay()
    {
        NewProcess.Run(typeof(TaskTests), nameof(BeginLevelOneFromTheCliff), Game.NewDataFolder());
    }

    static void CleanThePondThenCallU(string data)
    {
        Game.PlayTheIntro(data);
        TextMesh notice = GameObject.Find("TASKS Message Box").GetComponentInChildren<TextMesh>();

        Engine.GetTaskManager().AddTask(TASK.LEVEL1_CLEAN_POND);
        Assert.Equal(new[] { "Clean the pond." }, Rows());
        Assert.True(Game.RunUntil(() => notice.text == "Clean the pond.\nNew task", 2));

        // The pond cleaned (S12CloudBehaviour): its row ticked, the next task listed, both announced in turn.
        Engine.GetTaskManager().CompleteTask(TASK.LEVEL1_CLEAN_POND);
        Engine.GetTaskManager().AddTask(TASK.LEVEL1_CALL_U);
        Assert.Equal(new[] { "Clean the pond. (done)", "Call U." }, Rows());
        Assert.True(Game.RunUntil(() => notice.text == "Clean the pond.\nTask completed", 7));
        Assert.True(Game.RunUntil(() => notice.text == "Call U.\nNew task", 7));
    }

    static void GiveAndCompleteTwice(string data)
    {
        Game.PlayTheIntro(data);
        TaskManager tasks = Engine.GetTaskManager();

        tasks.AddTask(TASK.LEVEL1_CLEAN_POND);
        tasks.AddTask(TASK.LEVEL1_CLEAN_POND);
        tasks.CompleteTask(TASK.LEVEL1_CLEAN_POND);
        tasks.CompleteTask(TASK.LEVEL1_CLEAN_POND);
        // One completed without being given is given with it; one given silently (as a restore does) is not announced.
        tasks.CompleteTask(TASK.LEVEL1_CALL_U);
        tasks.AddTask(TASK.LEVEL2_WAKE_UP_JO, false);

        Assert.Equal(new[] { "Clean the pond. (done)", "Call U. (done)", "Wake up Jo." }, Rows());
        Assert.Equal(new[] { "NEW#LEVEL1_CLEAN_POND", "COMPLETED#LEVEL1_CLEAN_POND", "NEW#LEVEL1_CALL_U", "COMPLETED#LEVEL1_CALL_U" },
            Notices(tasks));
    }

    static void EndTheIntro(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        // What the intro leaves behind.
        Engine.GetInventory().AddItem(INVENTORY_ITEM.TRAP_DOOR_KEY);
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED);
        Engine.GetTaskManager().AddTask(TASK.INTRO_DREAMING);

        Engine.GetTaskManager().NextLevel();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));

        Assert.Equal(LEVEL.LEVEL_1, LevelManager.CurrentLevel);
        GameObjectsState flags = Engine.GetGameObjectsState();
        Assert.All(new[] { FLAG_STATE_ID.GAME_INTRO, FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2, FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY,
            FLAG_STATE_ID.S12_POND_DIRTY, FLAG_STATE_ID.GAME_INTRO_CINEMATIC_DONE }, flag => Assert.True(flags.GetState(flag)));
        Assert.False(flags.GetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED));
        Assert.Equal(0, WELVEREX_Inventory.GetItemsCount());
        Assert.Empty(Rows());

        // Level 1 unlocked, level 2 still locked; the room saved as level 1's game.
        string[] settings = Game.Save(data, LEVEL.SETTINGS);
        Assert.Contains("LEVEL#1", settings);
        Assert.Contains("LEVEL_1#1", settings);
        Assert.Contains("LEVEL_2#0", settings);
        string[] game = Game.Save(data, LEVEL.LEVEL_1);
        Assert.Contains("SCENE#ROOM", game);
        Assert.Contains("STATE#S12_POND_DIRTY", game);

        // The player and the camera at the room's location; chapter 1's beginning reported.
        LocationController location = GameObject.Find(LOCATION.DEFAULT_LOCATION.ToString()).GetComponent<LocationController>();
        Assert.Equal(location.cameraInitPosition.position, Engine.GetPlayerCamera().transform.position);
        Assert.Equal(location.playerInitTransform.position, Engine.GetCharacterMotor().transform.position);
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "GameProgress" && (string)e.Value["progress"] == "Chapter01_01Chap1Begin");
        Assert.DoesNotContain(AnalyticsService.Sent, e => e.Key == "ChapterCompleted");
    }

    static void EndALevel(string data, int levelIndex, string chapter, int nextSceneIndex)
    {
        Game.PlayTheIntro(data);
        LEVEL level = (LEVEL)levelIndex;
        SCENE nextScene = (SCENE)nextSceneIndex;
        LEVEL nextLevel = level + 1;
        SCENE scene = level == LEVEL.LEVEL_1 ? SCENE.ROOM : level == LEVEL.LEVEL_3 ? SCENE.DESERT_RELICS : SCENE.DUMP;
        Game.RegisterScene(scene);
        Game.RegisterScene(nextScene);
        Engine.GetTaskManager().GoToLevel(level);
        Assert.True(Game.RunUntil(() => Game.InScene(scene) && Game.State == GameState.Play, 10));

        Engine.GetTaskManager().NextLevel();
        Assert.True(Game.RunUntil(() => Game.InScene(nextScene) && Game.State == GameState.Play, 10));

        Assert.Equal(nextLevel, LevelManager.CurrentLevel);
        Assert.Contains("LEVEL#" + (int)nextLevel, Game.Save(data, LEVEL.SETTINGS));
        IEnumerable<object> submitted = AnalyticsService.Sent.Where(e => e.Key == "ChapterCompleted").Select(e => e.Value["chapter"]);
        Assert.Equal(chapter == null ? new object[0] : new object[] { chapter }, submitted);
    }

    static void BeginLevelOneFromTheCliff(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.CLIFF);
        Game.RegisterScene(SCENE.ROOM);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_2);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));

        // Chosen from the chapters menu while on the cliff (where the intro cinematic plays).
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_1);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO));
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO_CINEMATIC_DONE));
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
    }

    // A scene the host does not build, with only what SceneManager's change looks up in it: the location it puts
    // the player and the camera at, and the _INIT it runs.
    // The task menu's rows shown: their text, "(done)" when ticked.
    internal static string[] Rows()
    {
        return GameObject.Find("Task Menu").GetComponentsInChildren<TaskItem>()
            .Select(row => row.transform.Find("Text").GetComponent<Text>().text + (row.transform.Find("Tick").gameObject.activeSelf ? " (done)" : ""))
            .ToArray();
    }

    // The notices waiting for the task message box, taken as it takes them.
    static List<string> Notices(TaskManager tasks)
    {
        List<string> notices = new List<string>();
        for (string notice = tasks.GetTaskMessageFromQueue(); notice != null; notice = tasks.GetTaskMessageFromQueue())
        {
            notices.Add(notice);
        }
        return notices;
    }
}
