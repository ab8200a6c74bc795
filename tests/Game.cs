// Starts the game for a test the way the host starts it (Host.Program.Boot) and runs its frames until what the test
// waits for.
using System;
using System.IO;
using System.Reflection;
using Brisatec.Framework;
using Host;
using UnityEngine;

public static class Game
{
    private static readonly string s_DataFolders = Path.Combine(Path.GetTempPath(), "mii-tests-" + Environment.ProcessId);

    static Game()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, args) =>
        {
            if (Directory.Exists(s_DataFolders))
            {
                Directory.Delete(s_DataFolders, true);
            }
        };
    }

    // A new empty data folder (persistentDataPath), removed when the test run ends.
    public static string NewDataFolder()
    {
        string folder = Path.Combine(s_DataFolders, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // The host's boot into the data folder, inside a launch of its own (NewProcess.Run). The first scene loads with
    // the first frame.
    public static void Boot(string dataFolder, string statsServer = Program.DEFAULT_STATS_SERVER)
    {
        StandIn.Reset();
        Program.Boot(dataFolder, statsServer);
    }

    public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
    {
        return StandIn.RunUntil(condition, maxSeconds, Program.FRAME_TIME);
    }

    // Whether the scene is the active one, as the game's SceneManager leaves the scene it changed to.
    public static bool InScene(SCENE scene)
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene.ToString();
    }

    // Engine's game state (its GameStateManager is private to it).
    public static GameState State
    {
        get
        {
            Engine engine = UnityEngine.Object.FindObjectOfType<Engine>();
            FieldInfo manager = typeof(Engine).GetField("gameStateManager", BindingFlags.Instance | BindingFlags.NonPublic);
            return engine == null ? GameState.Null : ((GameStateManager)manager.GetValue(engine)).GameState;
        }
    }
}
