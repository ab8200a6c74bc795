// Starts the game for a test the way the host starts it (Host.Program.Boot) and runs its frames until what the test
// waits for; and the small helpers several test files share (starts, taps, tap targets, blank parts, readers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Brisatec.Framework;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

    // A first start (an empty data folder) run until the intro is the active scene.
    public static void FirstStart(string data)
    {
        Boot(data);
        Assert.True(RunUntil(() => InScene(SCENE.TREE_OF_LIFE_INTRO)));
    }

    // A first start played until the intro gives the player touch, then the seconds more.
    public static void PlayTheIntro(string data, float seconds = 0f)
    {
        Boot(data);
        Assert.True(RunUntil(() => InScene(SCENE.TREE_OF_LIFE_INTRO) && Engine.IsTouchEnabled(), 60));
        StandIn.RunSeconds(seconds);
    }

    // A first start left in Play once the intro's cinematic is over, then the seconds more.
    public static void PlayAfterTheIntro(string data, float seconds = 0f)
    {
        Boot(data);
        Assert.True(RunUntil(() => InScene(SCENE.TREE_OF_LIFE_INTRO) && State == GameState.Cinematic));
        Assert.True(RunUntil(() => State == GameState.Play));
        StandIn.RunSeconds(seconds);
    }

    // A later start run until the main menu is up.
    public static void MainMenu(string data)
    {
        Boot(data);
        Assert.True(RunUntil(() => InScene(SCENE.MAIN_MENU) && State == GameState.MainMenu));
    }

    // Presses the UI button at the path.
    public static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    // Whether the menu at the path is open.
    public static bool IsOpen(string menu)
    {
        return GameObject.Find(menu).GetComponent<Animator>().GetBool("OpenMenuBool");
    }

    // Whether the player has touch in the Play state.
    public static bool Playable()
    {
        return State == GameState.Play && Engine.IsTouchEnabled();
    }

    // Runs until the active camera stops turning (its forward the same over a frame), at most the seconds.
    public static bool CameraStill(float maxSeconds)
    {
        Vector3 seen = Vector3.zero;
        return RunUntil(() => seen == (seen = Engine.GetActiveCamera().transform.forward), maxSeconds);
    }

    // Runs until the camera's look-at point has caught up with its pivot, at most the seconds.
    public static bool LookAtCaughtUp(float maxSeconds)
    {
        Transform lookAt = GameObject.Find("Player Camera Look At").transform;
        return RunUntil(() => Vector3.Distance(lookAt.position, Engine.GetPlayerCameraLookAtPivot().position) < 0.01f, maxSeconds);
    }

    // Taps the target's screen point, then runs the frames the game needs to see the tap.
    public static void Tap(Component target, int frames = 3)
    {
        StandIn.Tap(Engine.GetActiveCamera().WorldToScreenPoint(target.transform.position));
        StandIn.RunFrames(frames);
    }

    // Taps the object of that name.
    public static void Tap(string name, int frames = 3)
    {
        Tap(GameObject.Find(name).transform, frames);
    }

    // An object at the position on the interactive layer, with a box collider.
    public static GameObject Tappable(string name, Vector3 position, Transform parent = null)
    {
        GameObject target = Scenes.Make(name, parent);
        target.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        target.transform.position = position;
        target.AddComponent<BoxCollider>();
        return target;
    }

    // A tappable object with a new behaviour of the type, wired to it.
    public static T Tappable<T>(string name, Vector3 position, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        return Interactive(Tappable(name, position).AddComponent<T>(), items);
    }

    // A tappable object with a new behaviour of the type, 3 m before the active camera.
    public static T Ahead<T>(params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        Transform camera = Engine.GetActiveCamera().transform;
        return Tappable<T>(typeof(T).Name, camera.position + camera.forward * 3f, items);
    }

    // The behaviour's InteractiveObject (added if missing) wired to it, with the item interactions and no tags.
    public static T Interactive<T>(T behaviour, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        Scenes.Set(behaviour.GetComponent<InteractiveObject>() ?? behaviour.gameObject.AddComponent<InteractiveObject>(),
            "behaviour", new InteractiveObjectBehaviour[] { behaviour }, "itemInteraction", items, "tags", new List<string>());
        return behaviour;
    }

    // Fills the behaviour's empty inspector references with the first of the parts of the field's type.
    public static T Wire<T>(T behaviour, object[] parts) where T : Component
    {
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            object value = field.GetValue(behaviour);
            if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && (value == null || value is UnityEngine.Object o && o == null))
            {
                field.SetValue(behaviour, parts.FirstOrDefault(p => p.GetType() == field.FieldType));
            }
        }
        return behaviour;
    }

    // Fills the behaviour's public fields with what blank makes for each (null leaves it): a cinematic gets a one-second
    // shot where the scene's location puts the camera, a path a step of Mii's.
    public static T Fill<T>(T behaviour, Func<FieldInfo, object> blank) where T : Component
    {
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            object value = blank(field);
            if (value is CinematicCameraController ccc)
            {
                CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
                {
                    location = Place(new Vector3(5f, 1.5f, 1f)), lookAt = Place(new Vector3(5f, 1f, 5f)), duration = 1f
                };
                ccc.cameraLocations = new[] { shot, shot };
            }
            if (value is CharacterMotionController path)
            {
                path.characterLocation = new[] { Place(new Vector3(5f, 0f, 4f)) };
            }
            if (value != null)
            {
                field.SetValue(behaviour, value);
            }
        }
        return behaviour;
    }

    // An empty object at the position.
    public static Transform Place(Vector3 position, string name = "Place", Transform parent = null)
    {
        Transform place = Scenes.Make(name, parent).transform;
        place.position = position;
        return place;
    }

    // A blank clip of the length, added to the Animation given (or the object's, added if missing), if any.
    public static AnimationClip Clip(Component animated, string name, float length)
    {
        AnimationClip clip = new AnimationClip { name = name };
        StandIn.SetClipLength(clip, length);
        if (animated != null)
        {
            (animated as Animation ?? animated.GetComponent<Animation>() ?? animated.gameObject.AddComponent<Animation>()).AddClip(clip, name);
        }
        return clip;
    }

    // The dialog balloon's text component.
    public static TextMeshProUGUI Balloon()
    {
        return Engine.GetDialogBallon().GetComponentInChildren<TextMeshProUGUI>(true);
    }

    // The game objects state's flag.
    public static bool Flag(FLAG_STATE_ID flag)
    {
        return Engine.GetGameObjectsState().GetState(flag);
    }

    // Runs until the flag is set and the player has touch, asserting it within the seconds.
    public static void Await(FLAG_STATE_ID flag, float seconds)
    {
        Assert.True(RunUntil(() => Flag(flag) && Engine.IsTouchEnabled(), seconds));
    }

    // Whether the achievement of the id is completed.
    public static bool Achieved(string id)
    {
        return WELVEREX_AchievementManager.GetAchievements().Single(a => a.id == id).completed;
    }

    // The achievement's entry in Settings/achievements.xml.
    public static XElement Achievement(string data, ACHIEVEMENT_ID id)
    {
        return XDocument.Load(Path.Combine(data, "Settings", "achievements.xml")).Descendants("Achievement")
            .Single(a => (string)a.Attribute("id") == id.ToString());
    }

    // The lines of the level's save file in Settings (SETTINGS: the settings file).
    public static string[] Save(string data, LEVEL level)
    {
        return File.ReadAllLines(Path.Combine(data, "Settings", "sgf" + (level == LEVEL.SETTINGS ? "" : ((int)level).ToString())));
    }
}
