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

    // A scene of the build made with the least SceneManager's scene change looks up: the DEFAULT_LOCATION
    // LocationController with the player's and camera's places, and "_INIT" (given its behaviour by content, if any).
    public static void RegisterScene(SCENE scene, Action<GameObject> content = null)
    {
        StandIn.RegisterScene(scene.ToString(), () =>
        {
            LocationController location = Scenes.Make<LocationController>(LOCATION.DEFAULT_LOCATION.ToString());
            location.transform.position = new Vector3(5f, 0f, 5f);
            location.playerInitTransform = Scenes.Make("Player", location.transform).transform;
            location.cameraInitPosition = Scenes.Make("Camera", location.transform).transform;
            location.cameraInitPosition.localPosition = new Vector3(0f, 1.5f, -4f);
            location.cameraInitLookAtPositio = Scenes.Make("Camera Look At", location.transform).transform;
            location.cameraInitLookAtPositio.localPosition = new Vector3(0f, 1f, 0f);
            GameObject init = Scenes.Make("_INIT");
            if (content != null)
            {
                content(init);
            }
            if (init.GetComponent<InteractiveObjectBehaviour>() == null)
            {
                init.AddComponent<InteractiveObjectBehaviour>();
            }
        });
    }
}
