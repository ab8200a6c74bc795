using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using WELVEREX.MindPalace;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// S51/S52: level 5 begins in the mind palace through the interlude's white fade (S51_Init_InnerBeing); the last plant
// of the maze starts the tree cinematic (S52TreeOfLifeBehaviour: background colour, light, narrator, Mii in the
// room); the sofa earns INNER_BEING and CHAPTER_3_COMPLETED and begins level 6.
public class MindPalaceTests
{
    static readonly Color BG_COLOR = new Color(0.9f, 0.6f, 0.3f, 1f);
    static readonly Color AMBIENT_COLOR = new Color(0.2f, 0.1f, 0.4f, 1f);
    // Where the scene's location puts the camera and its look-at (Game.RegisterScene); the cinematics stay there.
    static readonly Vector3 CAMERA = new Vector3(5f, 1.5f, 1f);
    static readonly Vector3 LOOK_AT = new Vector3(5f, 1f, 5f);

    [Fact]
    public void TheInterludeTreeAndSofaEndChapterThreeAndBeginLevelSix()
    {
        NewProcess.Run(typeof(MindPalaceTests), nameof(PlayTheInterlude), Game.NewDataFolder());
    }

    [Fact]
    public void TheDoorOpensOntoThePlantMazeOnlyOnceTheMusicBoxKeyIsTaken()
    {
        NewProcess.Run(typeof(MindPalaceTests), nameof(OpenTheDoor), Game.NewDataFolder());
    }

    [Fact]
    public void AGameSavedInTheMindPalaceContinuesFromTheInterludesBeginning()
    {
        string data = Game.NewDataFolder();
        NewProcess.Run(typeof(MindPalaceTests), nameof(BeginLevelFive), data, false);
        NewProcess.Run(typeof(MindPalaceTests), nameof(ContinueInTheMindPalace), data);
    }

    static void PlayTheInterlude(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.MIND_PALACE, BuildMindPalace);
        Game.RegisterScene(SCENE.DESERT_RELICS);

        // Level 5 begins: the screen fades to white and stays white until the interlude's title has been shown.
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_5);
        Image fade = GameObject.Find("Fade Panel").GetComponent<Image>();
        Animator fadeAnimator = fade.GetComponent<Animator>();
        Text title = GameObject.Find("Super Title").GetComponentInChildren<Text>();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MIND_PALACE) && title.text == "Interlude", 10));
        Assert.Equal(Color.black, title.color);
        Assert.Equal(Color.white, fade.color);
        Assert.True(fadeAnimator.GetBool("OpenBool"));
        Assert.True(Game.RunUntil(() => !fadeAnimator.GetBool("OpenBool"), 8));
        Assert.False(GameObject.Find("Super Title").GetComponent<Animator>().GetBool("OpenMenuBool"));
        Assert.Equal(Color.white, fade.color);
        StandIn.RunSeconds(1f);
        Assert.True(Engine.IsTouchEnabled());
        Assert.Equal(GameState.Play, Game.State);
        Assert.Equal(LEVEL.LEVEL_5, LevelManager.CurrentLevel);
        Assert.True(Engine.GetInventory().IsLocked());
        Assert.Same(Engine.GetPlayerCamera(), Engine.GetActiveCamera());
        Assert.Equal(30f, Engine.GetPlayerCamera().farClipPlane);
        Assert.Contains("SCENE#MIND_PALACE", Game.Save(data, LEVEL.LEVEL_5));
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "GameProgress" && (string)e.Value["progress"] == "Interlude_InterludeBegin");

        // The last plant of the maze: the tree's cinematic, its music, the narrator, Mii taken to the room.
        S52TreeOfLifeBehaviour tree = Object.FindObjectOfType<S52TreeOfLifeBehaviour>();
        Camera background = tree.bgCameraProperties.GetComponent<Camera>();
        Assert.False(tree.tree.GetComponent<MeshRenderer>().enabled);
        Game.Tap("Plant 7");
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => Object.FindObjectsOfType<WELVEREX_AudioLayer>().Any(l => l.Clip == tree.interludeAudioClip), 10));
        Assert.True(Game.RunUntil(() => background.backgroundColor == BG_COLOR, 2));
        Assert.Equal(AMBIENT_COLOR, RenderSettings.ambientLight);
        Assert.False(tree.ghostScene.activeSelf);
        Assert.True(tree.tree.GetComponent<MeshRenderer>().enabled);
        Assert.True(tree.treeLgiht.enabled);

        NarratorUI[] narrator = Enumerable.Range(1, 4).Select(i => GameObject.Find("Narrator " + i).GetComponent<NarratorUI>()).ToArray();
        Assert.True(Game.RunUntil(() => narrator[3].GetComponent<Animator>().GetBool("OpenMenuBool"), 20));
        Assert.Equal(new[] { "The tree of life.", "Every life begins here.", "The leaves fall.", "A new life begins." },
            narrator.Select(n => n.GetComponentInChildren<Text>().text));
        Assert.Equal(GameState.Cinematic, Game.State);
        Assert.True(tree.room.activeSelf);
        Assert.Equal(tree.miiRoomLocation.position, Engine.GetCharacterMotor().transform.position);

        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 20));
        Assert.Equal(GameState.Play, Game.State);
        Assert.False(tree.tree.activeSelf);
        Assert.False(tree.treeLgiht.enabled);
        Assert.Equal(0.59f, tree.treeLgiht.intensity, 3);
        Assert.All(narrator, n => Assert.False(n.GetComponent<Animator>().GetBool("OpenMenuBool")));
        Assert.Equal(BG_COLOR, background.backgroundColor);
        Assert.Equal(AMBIENT_COLOR, RenderSettings.ambientLight);

        // The sofa: Mii walks to it, the screen fades to black, chapter 3 ends and level 6 begins.
        S51SofaBehaviour sofa = Object.FindObjectOfType<S51SofaBehaviour>();
        Game.Tap("Sofa");
        Assert.False(Engine.IsTouchEnabled());
        Assert.Equal(GameState.Cinematic, Game.State);
        Assert.True(Game.RunUntil(() => Vector3.Distance(Engine.GetCharacterMotor().transform.position, sofa.pathSofa2.LastLocation.position) < 0.01f, 11));
        Assert.DoesNotContain("<completed>true</completed>", File.ReadAllText(Path.Combine(data, "Settings", "achievements.xml")));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT_RELICS) && Game.State == GameState.Play, 20));

        foreach (ACHIEVEMENT_ID id in new[] { ACHIEVEMENT_ID.INNER_BEING, ACHIEVEMENT_ID.CHAPTER_3_COMPLETED })
        {
            XElement achievement = Game.Achievement(data, id);
            Assert.Equal("true", achievement.Element("completed").Value);
            Assert.Equal(100.0, (double)achievement.Element("percentCompleted"));
        }
        Assert.Equal(LEVEL.LEVEL_6, LevelManager.CurrentLevel);
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CHAPTER_4_INTRO));
        Assert.Contains("LEVEL_6#1", Game.Save(data, LEVEL.SETTINGS));
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "ChapterCompleted" && (string)e.Value["chapter"] == "Interlude");
    }

    static void OpenTheDoor(string data)
    {
        BeginLevelFive(data, true);
        S51MindPalaceLogic logic = Object.FindObjectOfType<S51MindPalaceLogic>();

        // Without the key the closed door only turns the player back: it cannot be tapped again, the maze stays hidden.
        // The camera travels over the door at its own height.
        Vector3 camera = Engine.GetPlayerCamera().transform.position;
        Game.Tap("Door Closed");
        Assert.False(Engine.IsTouchEnabled());
        Assert.Equal(new Vector3(4f, camera.y, 5f), logic.doorClosed.cccGeneral.cameraLocations[0].location.position);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 4));
        Assert.False(logic.closedDoorCollider.enabled);
        Assert.NotNull(GameObject.Find("Ghost Scene Door"));

        // The music box gives its key (and cannot be tapped again); then the opened door clears the way to the maze.
        Game.Tap("Music Box");
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S30_KEY_TAKEN) && Engine.IsTouchEnabled(), 8));
        Assert.False(logic.musicBoxCollider.enabled);
        StandIn.RunFrames(1);
        Assert.Null(GameObject.Find("Key"));
        Assert.Null(GameObject.Find("Music Box"));
        Game.Tap("Door Opened");
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 4));
        StandIn.RunFrames(1);
        Assert.Null(GameObject.Find("Ghost Scene Door"));
    }

    // A later start: the game saved in the mind palace continued from the main menu begins level 5 again (the
    // palace keeps nothing of a visit), through the interlude's white screen and title.
    static void ContinueInTheMindPalace(string data)
    {
        Game.Boot(data);
        Game.RegisterScene(SCENE.MIND_PALACE, init => init.AddComponent<S51_Init_InnerBeing>());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAIN_MENU) && Game.State == GameState.MainMenu));
        GameObject.Find("Play Button").GetComponent<Button>().onClick.Invoke();

        Text title = GameObject.Find("Super Title").GetComponentInChildren<Text>();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MIND_PALACE) && title.text == "Interlude", 10));
        Assert.Equal(Color.white, GameObject.Find("Fade Panel").GetComponent<Image>().color);
        Assert.Equal(LEVEL.LEVEL_5, LevelManager.CurrentLevel);
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "GameProgress" && (string)e.Value["progress"] == "Interlude_InterludeBegin");
    }

    // A first start, then level 5 begun from the intro into the mind palace (its init, and the doorway or nothing
    // else), left when its white screen has faded out.
    static void BeginLevelFive(string data, bool doorway)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.MIND_PALACE, doorway ? BuildDoorway : init => init.AddComponent<S51_Init_InnerBeing>());
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_5);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MIND_PALACE) && !GameObject.Find("Fade Panel").GetComponent<Animator>().GetBool("OpenBool"), 15));
        StandIn.RunSeconds(1f);
    }

    // The mind palace with what the tree and the sofa need: the last plant of the maze and the logic it reports to
    // (its other dream objects stood in by one), the tree, its light, the background camera, the ghost scene, the
    // room, the narrator lines, the cinematic cameras, and the sofa with Mii's two paths and its camera animation.
    static void BuildMindPalace(GameObject init)
    {
        init.AddComponent<S51_Init_InnerBeing>();

        S52TreeOfLifeBehaviour tree = Scenes.Make<S52TreeOfLifeBehaviour>("Tree Of Life");
        tree.bgCameraProperties = Scenes.Make<Camera>("Background Camera").gameObject.AddComponent<S51CameraProperties>();
        tree.cameraBGColor = BG_COLOR;
        tree.ambientLightColor = AMBIENT_COLOR;
        tree.cccTree1 = Cinematic("CCC - Tree 1");
        tree.cccTree2 = Cinematic("CCC - Tree 2");
        tree.cccRoom = Cinematic("CCC - Room");
        tree.ghostScene = Scenes.Make("Ghost Scene");
        tree.tree = Scenes.Make<MeshRenderer>("Tree", tree.transform).gameObject;
        tree.treeLgiht = Scenes.Make<Light>("Tree Light", tree.transform);
        tree.treeLgiht.enabled = false;
        tree.interludeAudioClip = new AudioClip();
        StandIn.SetClipLength(tree.interludeAudioClip, 60f);
        tree.room = Scenes.Make("Room", null, false);
        tree.miiRoomLocation = Game.Place(new Vector3(5f, 0f, 3f), "Mii Room Location");
        NarratorUI[] narrator = new NarratorUI[4];
        for (int i = 0; i < narrator.Length; i++)
        {
            narrator[i] = Scenes.Make<NarratorUI>("Narrator " + (i + 1));
            Scenes.Set(narrator[i], "animator", narrator[i].gameObject.AddComponent<Animator>(),
                "panel", Scenes.Make("Panel", narrator[i].transform, false), "m_Text", Scenes.Make<Text>("Text", narrator[i].transform));
        }
        Scenes.Set(tree, "m_NarratorUI", narrator);

        S51MindPalaceLogic logic = Logic();
        logic.plants[7] = DreamObject(Game.Tappable("Plant 7", new Vector3(4f, 1f, 5f)), DREAM_OBJECT.PLANT_7, Cinematic("CCC - General"));
        Behaviours(logic.plants[7].gameObject, logic.plants[7]);
        logic.treeOfLifeBehaviour = tree;

        GameObject sofaObject = Game.Tappable("Sofa", new Vector3(6f, 1f, 5f));
        S51SofaBehaviour sofa = sofaObject.AddComponent<S51SofaBehaviour>();
        sofa.pathSofa1 = WalkPath("Path Sofa 1", new Vector3(5.5f, 0f, 4f), new Vector3(6f, 0f, 4.5f));
        sofa.pathSofa2 = WalkPath("Path Sofa 2", new Vector3(6f, 0f, 5f));
        sofa.cameraAnimation = Scenes.Make<Animation>("Sofa Camera");
        sofa.cameraAnimation.clip = Game.Clip(sofa.cameraAnimation, "sofa-camera", 10f);
        Behaviours(sofaObject, sofa);
    }

    // The mind palace's door, its closed and opened sides tapped in turn, and the music box whose key opens it.
    static void BuildDoorway(GameObject init)
    {
        init.AddComponent<S51_Init_InnerBeing>();
        S51MindPalaceLogic logic = Logic();
        logic.ghostSceneDoor = Scenes.Make("Ghost Scene Door");
        logic.doorClosed = DreamObject(Game.Tappable("Door Closed", new Vector3(4f, 1f, 5f)), DREAM_OBJECT.DOOR, Cinematic("CCC - Door"));
        logic.closedDoorCollider = logic.doorClosed.GetComponent<Collider>();
        logic.doorOpened = DreamObject(Game.Tappable("Door Opened", new Vector3(5f, 1f, 5f)), DREAM_OBJECT.DOOR, logic.doorClosed.cccGeneral);
        Behaviours(logic.doorClosed.gameObject, logic.doorClosed);
        Behaviours(logic.doorOpened.gameObject, logic.doorOpened);

        GameObject box = Game.Tappable("Music Box", new Vector3(6f, 1f, 5f));
        logic.musicBox = DreamObject(box, DREAM_OBJECT.MUSIC_BOX, logic.doorClosed.cccGeneral);
        logic.musicBoxCollider = box.GetComponent<Collider>();
        S51MusicBoxBehaviour takeKey = box.AddComponent<S51MusicBoxBehaviour>();
        takeKey.cccMusicBox = logic.doorClosed.cccGeneral;
        takeKey.lidPivotGameObject = Scenes.Make("Lid", box.transform);
        takeKey.musicBoxOpenAnimationClip = Game.Clip(takeKey.lidPivotGameObject.transform, "lid-open", 1f);
        takeKey.keyGameObject = Scenes.Make("Key");
        takeKey.keyAnimationClip = Game.Clip(takeKey.keyGameObject.transform, "key-out", 1f);
        takeKey.keyGameObject.AddComponent<FadeMeshFX>();
        Behaviours(box, logic.musicBox, takeKey);
    }

    // The mind palace's logic, its dream objects stood in by one but for those a test gives it.
    static S51MindPalaceLogic Logic()
    {
        S51MindPalaceLogic logic = Scenes.Make<S51MindPalaceLogic>("Mind Palace Logic");
        S51ObjectBehaviour other = DreamObject(Scenes.Make("Dream Object"), DREAM_OBJECT.DEFAULT, null);
        logic.menir = logic.bed = logic.musicBox = logic.cliffTree = logic.smokestack = logic.doorClosed = logic.doorOpened = other;
        logic.plants = Enumerable.Repeat(other, 8).ToArray();
        logic.treeFadeMeshFX = Scenes.Make<FadeMeshFX>("Tree Ghost");
        logic.musicLogic = Scenes.Make<S51MusicLogic>("Music Logic");
        logic.musicLogic.chordAudioClips = new[] { new AudioClip() };
        logic.musicLogic.isoALoop = AudioLayer("Iso A", logic.musicLogic.transform);
        logic.musicLogic.isoGLoop = AudioLayer("Iso G", logic.musicLogic.transform);
        return logic;
    }

    static CinematicCameraController Cinematic(string name)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>(name);
        ccc.usingLastLocationAtEnd = true;
        ccc.cameraLocations = new CinematicCameraController.CameraLocation[2];
        for (int i = 0; i < 2; i++)
        {
            ccc.cameraLocations[i] = new CinematicCameraController.CameraLocation
            {
                location = Game.Place(CAMERA, "Location " + i, ccc.transform),
                lookAt = Game.Place(LOOK_AT, "Look At " + i, ccc.transform),
                duration = 1f
            };
        }
        return ccc;
    }

    static S51ObjectBehaviour DreamObject(GameObject gameObject, DREAM_OBJECT dreamObject, CinematicCameraController cccGeneral)
    {
        S51ObjectBehaviour behaviour = gameObject.AddComponent<S51ObjectBehaviour>();
        behaviour.dreamObject = dreamObject;
        behaviour.cccGeneral = cccGeneral;
        behaviour.fadeMeshFx = new FadeMeshFX[0];
        return behaviour;
    }

    static WELVEREX_AudioLayer AudioLayer(string name, Transform parent)
    {
        GameObject layer = Scenes.Make(name, parent);
        layer.AddComponent<AudioSource>();
        return layer.AddComponent<WELVEREX_AudioLayer>();
    }

    static CharacterMotionController WalkPath(string name, params Vector3[] points)
    {
        CharacterMotionController path = Scenes.Make<CharacterMotionController>(name);
        path.characterLocation = points.Select((point, i) => Game.Place(point, "Location " + i, path.transform)).ToArray();
        return path;
    }

    static void Behaviours(GameObject gameObject, params InteractiveObjectBehaviour[] behaviours)
    {
        InteractiveObject interactive = gameObject.AddComponent<InteractiveObject>();
        Scenes.Set(interactive, "behaviour", behaviours, "itemInteraction", new INVENTORY_ITEM[0], "tags", new List<string>());
    }
}
