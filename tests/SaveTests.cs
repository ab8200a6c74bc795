using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level's game file IOManager.SaveGame writes (Settings/sgf<level>) read back by RestoreManager when the main
// menu's play button continues the game in a later launch; a level whose file is gone begins afresh.
public class SaveTests
{
    const string GAME_FILE = "sgf1";

    [Fact]
    public void AGameSavedComesBackWhenItIsContinuedInALaterLaunch()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(SaveTests), nameof(SaveInTheRoom), data, false);
        string saved = File.ReadAllText(Path.Combine(data, "Settings", GAME_FILE));
        NewProcess.Run(typeof(SaveTests), nameof(ContinueInTheRoom), data, saved);
    }

    [Fact]
    public void ALevelWhoseGameFileIsGoneBeginsAfreshWhenContinued()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(SaveTests), nameof(SaveInTheRoom), data, true);
        NewProcess.Run(typeof(SaveTests), nameof(BeginTheRoomAfresh), data);
    }

    // A first start, level 1 begun in the room, then items, flags and tasks changed and the game saved; the level's
    // file dropped afterwards when asked (as GameEngineLoader's settings migration drops it).
    static void SaveInTheRoom(string data, bool drop)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_1);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));

        Engine.GetInventory().AddItem(INVENTORY_ITEM.TRAP_DOOR_KEY);
        Engine.GetInventory().AddItem(INVENTORY_ITEM.FISH_BOWL_EMPTY);
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S11_LAMP_ON);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_POND_DIRTY);
        Engine.GetTaskManager().AddTask(TASK.LEVEL1_CLEAN_POND);
        Engine.GetTaskManager().CompleteTask(TASK.LEVEL1_CLEAN_POND);
        Engine.GetTaskManager().AddTask(TASK.LEVEL1_CALL_U);
        IOManager.SaveGame();

        string[] game = File.ReadAllLines(Path.Combine(data, "Settings", GAME_FILE));
        string[] kinds = game.Select(Kind).Where((kind, i) => i == 0 || kind != Kind(game[i - 1])).ToArray();
        Assert.Equal(new[] { "SCENE", "LOCATION", "INV", "STATE", "TASK", "COMPLETED_TASK", "GA_DURATION", "GA_ASK_HINT", "GA_BLOCKED_HINT" }, kinds);
        Assert.Equal(new[] { "SCENE#ROOM", "LOCATION#DEFAULT_LOCATION", "INV#TRAP_DOOR_KEY", "INV#FISH_BOWL_EMPTY" }, game[..4]);
        Assert.Contains("STATE#S11_LAMP_ON", game);
        Assert.Contains("STATE#GAME_INTRO", game);
        Assert.DoesNotContain("STATE#S12_POND_DIRTY", game);
        Assert.Equal(new[] { "TASK#LEVEL1_CLEAN_POND", "TASK#LEVEL1_CALL_U", "COMPLETED_TASK#LEVEL1_CLEAN_POND" },
            game.Where(line => line.Contains("TASK#")));

        if (drop)
        {
            IOManager.DeleteSaveGameFile((int)LEVEL.LEVEL_1);
        }
    }

    static void ContinueInTheRoom(string data, string saved)
    {
        Game.Boot(data);
        Game.RegisterScene(SCENE.ROOM);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
        GameObject.Find("Play Button").GetComponent<Button>().onClick.Invoke();
        // Restored silently: no task notice waits.
        Assert.Null(Engine.GetTaskManager().GetTaskMessageFromQueue());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));

        Assert.Equal(new[] { "TRAP_DOOR_KEY", "FISH_BOWL_EMPTY" },
            Enumerable.Range(0, WELVEREX_Inventory.GetItemsCount()).Select(WELVEREX_Inventory.GetItemNameAtIndex));
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_DIRTY));
        Assert.Equal(new[] { "Clean the pond. (done)", "Call U." }, TaskTests.Rows());
        // Saved again on arrival: the same game, but the time played.
        string[] again = File.ReadAllLines(Path.Combine(data, "Settings", GAME_FILE));
        Assert.Equal(WithoutDuration(saved.Split('\n', System.StringSplitOptions.RemoveEmptyEntries)), WithoutDuration(again));
    }

    // The menu's restore finds no file for the level and begins it as TaskManager does: its own flags, nothing held.
    static void BeginTheRoomAfresh(string data)
    {
        Game.Boot(data);
        Game.RegisterScene(SCENE.ROOM);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
        GameObject.Find("Play Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 10));

        Assert.Equal(LEVEL.LEVEL_1, LevelManager.CurrentLevel);
        Assert.Equal(0, WELVEREX_Inventory.GetItemsCount());
        Assert.False(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_LAMP_ON));
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_DIRTY));
        Assert.Empty(TaskTests.Rows());
        Assert.Equal("SCENE#ROOM", File.ReadAllLines(Path.Combine(data, "Settings", GAME_FILE))[0]);
    }

    static string Kind(string line)
    {
        return line.Split('#')[0];
    }

    static string[] WithoutDuration(string[] game)
    {
        return game.Where(line => Kind(line) != "GA_DURATION").Select(line => line.TrimEnd('\r')).ToArray();
    }
}
