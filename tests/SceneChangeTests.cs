using System.IO;
using Host;
using UnityEngine;
using Xunit;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

// SceneManager's scene change: the ChangeScene state behind the fade, the old scene unloaded, the new one loaded
// with its texts, hints and the level's resources (tests/Resources: level 2's list and the village's hints), the
// player and camera at the named location, the Play or MainMenu state, the _INIT run, the fade out; the save only
// into a game scene and only when asked.
public class SceneChangeTests
{
    [Fact]
    public void AChangeLoadsTheSceneWithItsTextsHintsAndResourcesAndPutsThePlayerAtTheNamedLocation()
    {
        NewProcess.Run(typeof(SceneChangeTests), nameof(GoToTheSalesman), Game.NewDataFolder());
    }

    [Fact]
    public void OnlyAGameSceneAskedToSaveIsSavedAndAMenuSceneOpensInTheMainMenuState()
    {
        NewProcess.Run(typeof(SceneChangeTests), nameof(ChangeWithoutSaving), Game.NewDataFolder());
    }

    static void GoToTheSalesman(string data)
    {
        BeginLevelTwo(data);
        Game.RegisterScene(SCENE.VILLAGE, init =>
        {
            Location(LOCATION.VILLAGE_SALESMAN, new Vector3(-6f, 0f, 2f));
            init.AddComponent<ChangeObjectStateFlag>().objectStateFlagId = FLAG_STATE_ID.S21_VILLAGE_INTRO_DONE;
        });
        StandIn.RegisterPrefab("GameObjects/LEVEL_2/BOTTLE", () => new GameObject("BOTTLE"));
        StandIn.RegisterPrefab("GameObjects/LEVEL_2/FABRIC", () => new GameObject("FABRIC"));
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_FABRIC_TAKEN);
        Animator fade = GameObject.Find("Fade Panel").GetComponent<Animator>();

        // An advanced scene at level 2: the purchase gate lets it through (Engine.HasProduct is true as written).
        Engine.GetSceneManager().ChangeScene(SCENE.VILLAGE, LOCATION.VILLAGE_SALESMAN, true);
        Assert.Equal(GameState.ChangeScene, Game.State);
        Assert.True(fade.GetBool("OpenBool"));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VILLAGE) && Game.State == GameState.Play, 10));

        Assert.False(UnitySceneManager.GetSceneByName(SCENE.CLIFF.ToString()).isLoaded);
        Assert.True(UnitySceneManager.GetSceneByName(Scenes.HUD_SCENE).isLoaded);
        Assert.Equal("Chapter three begins.", Language.T("D21_CHAPTER_3_INTRO_NARRATIVE"));
        Assert.Equal("S21_CHEESE_TAKEN", HintSystem.Hint());
        // The level's resources for the scene, but the one whose flag is set.
        Assert.Equal(SCENE.VILLAGE.ToString(), GameObject.Find("BOTTLE(Clone)").scene.name);
        Assert.Null(GameObject.Find("FABRIC(Clone)"));

        LocationController salesman = GameObject.Find(LOCATION.VILLAGE_SALESMAN.ToString()).GetComponent<LocationController>();
        Assert.Equal(salesman.cameraInitPosition.position, Engine.GetPlayerCamera().transform.position);
        Assert.Equal(salesman.cameraInitLookAtPositio.position, Engine.GetPlayerCameraLookAtPivot().position);
        Assert.Equal(salesman.playerInitTransform.position, Engine.GetCharacterMotor().transform.position);
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_VILLAGE_INTRO_DONE));
        Assert.True(Game.RunUntil(() => !fade.GetBool("OpenBool"), 1));
    }

    static void ChangeWithoutSaving(string data)
    {
        BeginLevelTwo(data);
        string file = Path.Combine(data, "Settings", "sgf" + (int)LEVEL.LEVEL_2);
        string[] saved = File.ReadAllLines(file);
        Assert.Equal("SCENE#CLIFF", saved[0]);
        Game.RegisterScene(SCENE.UNDERWATER);

        // The pond drained (S13PondDrainLeverBehaviour): a game scene not asked to save.
        Engine.GetSceneManager().ChangeScene(SCENE.UNDERWATER, LOCATION.DEFAULT_LOCATION, false);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.UNDERWATER) && Game.State == GameState.Play, 10));
        Assert.Equal(saved, File.ReadAllLines(file));

        // Back to the main menu (EscapeMenu): asked to save, but a menu scene is not a game's place.
        Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu, 10));
        Assert.Equal(saved, File.ReadAllLines(file));
    }

    // A first start, then level 2 begun from the intro on the cliff (TaskManager.GoToLevel).
    static void BeginLevelTwo(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.CLIFF);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_2);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));
    }

    // A location of the scene being built, with the player's and camera's places.
    static void Location(LOCATION name, Vector3 position)
    {
        LocationController location = Scenes.Make<LocationController>(name.ToString());
        location.transform.position = position;
        location.playerInitTransform = Scenes.Make("Player", location.transform).transform;
        location.cameraInitPosition = Scenes.Make("Camera", location.transform).transform;
        location.cameraInitPosition.localPosition = new Vector3(0f, 2f, -3f);
        location.cameraInitLookAtPositio = Scenes.Make("Camera Look At", location.transform).transform;
        location.cameraInitLookAtPositio.localPosition = new Vector3(0f, 1f, 1f);
    }
}
