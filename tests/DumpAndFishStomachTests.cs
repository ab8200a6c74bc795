using System.Collections.Generic;
using System.Linq;
using Brisatec.Conversation;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// S19/S20: the rail car brings Mii from the bridge into the dump (DumpInit, S19CarBehaviour); the bridge's trap
// (S19BridgeBehaviour) drops her into the garbage fish and, at level 2, chapter 2 ends that evening.
// Level 4 opens with the fall in flashback into the fish's stomach (InsideFishInit), where the Elder's last answer
// (S20ConversationFinalBehaviour) earns ELDER_MINIM and teleports Mii to the village (S20TeleportationBehaviour).
public class DumpAndFishStomachTests
{
    [Fact]
    public void TheBridgeTrapDropsMiiIntoTheFishAndChapterTwoEndsThatEvening()
    {
        NewProcess.Run(typeof(DumpAndFishStomachTests), nameof(EndChapterTwo), Game.NewDataFolder());
    }

    [Fact]
    public void ChapterThreeFallsIntoTheFishWhereTheEldersLastAnswerSendsMiiToTheVillage()
    {
        NewProcess.Run(typeof(DumpAndFishStomachTests), nameof(TalkToTheElder), Game.NewDataFolder());
    }

    static readonly Vector3 FishBelly = new Vector3(5f, -4f, 9f);

    // A first start played until the intro gives touch, the dump and the scenes around it registered.
    static void Start(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DUMP, Dump);
        Game.RegisterScene(SCENE.FISH_STOMACH, Stomach);
        foreach (SCENE scene in new[] { SCENE.CLIFF, SCENE.BRIDGE, SCENE.DESERT_RELICS, SCENE.VILLAGE })
        {
            Game.RegisterScene(scene);
        }
    }

    static void EndChapterTwo(string data)
    {
        Start(data);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_2);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));
        // From the bridge the rail car brings Mii into the dump and opens its back door.
        Engine.GetSceneManager().ChangeScene(SCENE.BRIDGE, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.BRIDGE) && Game.State == GameState.Play, 10));
        Engine.GetSceneManager().ChangeScene(SCENE.DUMP, LOCATION.DEFAULT_LOCATION);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DUMP) && Engine.IsTouchEnabled(), 40));
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S19_RAIL_CAR_BACK_DOOR_OPENED));
        Assert.Contains("COMPLETED_TASK#LEVEL2_GO_TO_DUMP", Game.Save(data, LEVEL.LEVEL_2));
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "GameProgress" && (string)e.Value["progress"] == "Chapter02_07Dump");

        // The bridge tapped: Mii walks onto it, the traps open and she falls into the fish's belly.
        StandIn.Tap(Engine.GetActiveCamera().WorldToScreenPoint(Object.FindObjectOfType<S19BridgeBehaviour>().transform.position));
        StandIn.RunFrames(3);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => Engine.GetCharacterMotor().transform.position == FishBelly, 15));
        Text title = GameObject.Find("Super Title").GetComponentInChildren<Text>();
        Assert.True(Game.RunUntil(() => title.text == "Evening.", 15));
        Assert.True(Game.Achieved("CHAPTER_2_COMPLETED"));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT_RELICS) && Game.State == GameState.Play, 20));
        Assert.Equal(LEVEL.LEVEL_3, LevelManager.CurrentLevel);
        Assert.Contains("LEVEL_3#1", Game.Save(data, LEVEL.SETTINGS));
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "ChapterCompleted" && (string)e.Value["chapter"] == "Chapter02");
    }

    static void TalkToTheElder(string data)
    {
        Start(data);
        // Level 4 begins in the dump with the flashback: the fall into the fish, then its stomach where the Elder talks.
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_4);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DUMP), 10));
        Assert.True(Game.RunUntil(() => Engine.GetCharacterMotor().transform.position == FishBelly, 15));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.FISH_STOMACH) && Game.State == GameState.Conversation, 15));
        Assert.Equal("Talk to the elder.", Boxes()[0].GetComponentInChildren<Text>(true).text);
        string[] game = Game.Save(data, LEVEL.LEVEL_4);
        Assert.Contains("SCENE#FISH_STOMACH", game);
        Assert.Contains("STATE#S20_INTRO_DONE", game);

        // State F as E3's response starts it: F1 gives the task and offers G; G2's last answer ends the conversation.
        S20Conversation conversation = Object.FindObjectOfType<S20Conversation>();
        conversation.StartConversation("F");
        StandIn.RunFrames(1);
        Boxes()[0].onClick.Invoke();
        Assert.True(Game.RunUntil(() => Engine.GetTaskManager().GetArrayListSize() == 1
            && Object.FindObjectOfType<ConversationManager>().GetComponent<Animator>().GetBool("ShowBool"), 90));
        Assert.Equal(TASK.LEVEL3_FIND_YOUR_INNER_BEING.ToString(), Engine.GetTaskManager().GetArrayListsItemToString(0));
        S20TeleportationBehaviour teleport = Object.FindObjectOfType<S20TeleportationBehaviour>();
        Quaternion still = teleport.capsuleTransform.rotation;
        Boxes()[1].onClick.Invoke();
        Assert.True(Game.RunUntil(() => Engine.GetCharacterMotor().transform.position == teleport.miiCapsuleLocation.position, 90));
        Assert.True(Game.Achieved("ELDER_MINIM"));
        Assert.Equal(GameState.Cinematic, Game.State);

        // The capsule spins Mii out of the fish, she is hidden, and the village loads and is saved.
        Assert.True(Game.RunUntil(() => teleport.capsuleTransform.rotation != still, 5));
        Assert.True(Game.RunUntil(() => Engine.GetCharacterMotor().transform.position == teleport.miiHideLocation.position, 15));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VILLAGE) && Game.State == GameState.Play, 20));
        Assert.Contains("SCENE#VILLAGE", Game.Save(data, LEVEL.LEVEL_4));
    }

    #region Scene content

    // The dump: its init with the intro camera and cinematic, the rail car, and the bridge with its traps, the
    // fall that takes Mii into the fish's belly and the garbage fish. Clips, paths and cinematics are shared blanks.
    static void Dump(GameObject init)
    {
        AnimationClip clip = Game.Clip(null, "blank", 1f);
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("Cinematic");
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(new Vector3(5f, 1.5f, 1f), "Shot"), lookAt = Game.Place(new Vector3(5f, 1f, 5f), "Look At"), duration = 2f
        };
        ccc.cameraLocations = new[] { shot, shot };
        CharacterMotionController walk = Scenes.Make<CharacterMotionController>("Walk");
        walk.estimatedDuration = 1f;
        walk.characterLocation = new[] { Game.Place(new Vector3(5f, 1f, 7f), "Walk End") };
        DumpInit dump = init.AddComponent<DumpInit>();
        dump.cccDefault = ccc;
        dump.cameraIntro = Scenes.Make<Camera>("Intro Camera");
        dump.cameraIntroAnimationClip = clip;
        dump.gameTitlesFadeFX = new[] { init.AddComponent<FadeMeshFX>(), init.AddComponent<FadeMeshFX>() };

        S19CarBehaviour car = dump.carBehabiour = Scenes.Make<S19CarBehaviour>("Rail Car");
        car.characterParenting = car.transform;
        car.backDoor = car.gameObject;
        car.backDoorOpenAnimationClip = car.travelFromBridgeAnimationClip = clip;
        car.pathToGround = walk;
        car.cartAudio = car.gameObject.AddComponent<AudioSource>();

        GameObject target = Scenes.Make("Bridge");
        target.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        target.transform.position = new Vector3(5f, 1f, 7f);
        target.AddComponent<BoxCollider>();
        S19BridgeBehaviour bridge = dump.bridgeBehaviour = target.AddComponent<S19BridgeBehaviour>();
        Scenes.Set(target.AddComponent<InteractiveObject>(), "behaviour", new InteractiveObjectBehaviour[] { bridge },
            "itemInteraction", new INVENTORY_ITEM[0], "tags", new List<string>());
        bridge.dynamicLight = target.AddComponent<Light>();
        bridge.sceneCamera = Scenes.Make<Camera>("Scene Camera");
        bridge.sceneCamera.gameObject.AddComponent<Animation>();
        bridge.sceneCameraLocation = new[] { shot.location, shot.location, shot.location };
        bridge.cameraBridgeAnimationClip = bridge.cameraIntoFishMouthAnimationClip = clip;
        bridge.cccFishJump = ccc;
        bridge.pathBridge1 = bridge.pathBridge2 = bridge.pathBridgeFlashBack = walk;
        bridge.bridgeTrapBehaviour = new[] { target.AddComponent<S19BridgeTrapBehaviour>(), target.AddComponent<S19BridgeTrapBehaviour>() };
        bridge.bridgeTrapBehaviour[0].openTrapAnimationClip = bridge.bridgeTrapBehaviour[1].openTrapAnimationClip = clip;
        bridge.characterFallBehaviour = target.AddComponent<S19CharacterFallBehaviour>();
        bridge.characterFallBehaviour.fallAnimationClip = clip;
        bridge.characterFallBehaviour.characterDisapeasParentingPivot = Game.Place(FishBelly, "Fish Belly");
        bridge.gcFishBehaviour = target.AddComponent<S19GCFishBehaviour>();
        bridge.gcFishBehaviour.mouth = target;
        bridge.gcFishBehaviour.jumpAnimationClip = bridge.gcFishBehaviour.mouthAnimationClip = clip;
        bridge.gcAudio = target.AddComponent<AudioSource>();
        bridge.garbyAudioClip = new AudioClip();
    }

    // The fish's stomach: its init and camera, the Elder's conversation with its responses, and the teleportation
    // capsule with the camera that shows it.
    static void Stomach(GameObject init)
    {
        InsideFishInit fish = init.AddComponent<InsideFishInit>();
        Camera camera = fish.stomachCamera = Scenes.Make<Camera>("Stomach Camera");
        fish.cameraIntroAnimationClip = Game.Clip(null, "blank", 2f);
        S20Conversation conversation = fish.conversation = init.AddComponent<S20Conversation>();
        conversation.conversationCamera = camera;
        S20ConversationFinalBehaviour responses = init.AddComponent<S20ConversationFinalBehaviour>();
        StandIn.SetField(conversation, "conversationResponse", responses);
        responses.conversation = conversation;
        responses.elderDialoguePivot = Game.Place(new Vector3(5f, 1f, 8f), "Elder");
        responses.viewCamera = camera;
        responses.cameraEarthquakeAnimationClip = Game.Clip(null, "blank", 1f);
        responses.cameraEarthquakeAudioLayer = init.AddComponent<WELVEREX_AudioLayer>();
        S20TeleportationBehaviour teleport = responses.teleportationBehaviour = init.AddComponent<S20TeleportationBehaviour>();
        teleport.miiCapsuleLocation = teleport.capsuleTransform = Game.Place(new Vector3(2f, 1f, 2f), "Capsule");
        teleport.miiHideLocation = Game.Place(new Vector3(2f, -10f, 2f), "Mii Hidden");
        teleport.cameraBehaviour = camera.gameObject.AddComponent<S20CameraAnimationFunctions>();
        teleport.cameraBehaviour.cameraTeleportationLocation = Game.Place(new Vector3(2f, 2f, -2f), "Teleportation Camera");
    }

    static Button[] Boxes()
    {
        return Object.FindObjectOfType<ConversationManager>().GetComponentsInChildren<ConversationActionBox>(true)
            .Select(b => b.GetComponent<Button>()).ToArray();
    }

    #endregion
}
