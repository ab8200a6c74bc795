using System.Linq;
using Brisatec.UI;
using Host;
using UnityEngine;
using Xunit;

// S16–S18, chapter 2. Let down from the cliff's pool, the elevator stops at the desert's platform, where the lever
// (walked to) opens the trap door under the sand (achievement); up with the basket and down from the bin, it goes on
// through the trap door to the mine. There the crane's buttons and lever carry the rail car onto the track; ridden
// (achievement), it crosses the bridge to the dump, and from the dump back to the mine.
public class DesertMineBridgeTests
{
    [Fact]
    public void TheLeverOpensTheTrapDoorToTheMineWhoseCraneSetsTheCarOnTheTrackOverTheBridge()
    {
        NewProcess.Run(typeof(DesertMineBridgeTests), nameof(DesertToDumpAndBack), Game.NewDataFolder());
    }

    static void DesertToDumpAndBack(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.CLIFF, init => Locations(LOCATION.CLIFF_ELEVATOR_POOL));
        Game.RegisterScene(SCENE.DESERT, Desert);
        Game.RegisterScene(SCENE.MINE, Mine);
        Game.RegisterScene(SCENE.BRIDGE, Bridge);
        Game.RegisterScene(SCENE.DUMP, init => Locations(LOCATION.DUMP_FROM_BRIDGE));
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_2);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));
        GameObjectsState flags = Engine.GetGameObjectsState();

        // At the platform: Mii walks to the lever, the trap door opens and the sand falls, hidden once it is open.
        flags.SetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION);
        Down(SCENE.DESERT);
        S16LeverBehaviour lever = Object.FindObjectOfType<S16LeverBehaviour>();
        Game.Tap(lever);
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S16_TRAP_DOOR_OPENED), 10));
        Assert.Equal(lever.pathToLever.LastLocation.position, Engine.GetCharacterMotor().transform.position);
        Assert.True(lever.sandPS1.isPlaying && lever.sand1.enabled);
        Assert.True(Game.RunUntil(Game.Playable, 10));
        Assert.True(Game.Achieved("DESERT_TRAPDOOR"));
        Assert.Contains("STATE#S16_TRAP_DOOR_SAND_FALLEN", Game.Save(data, LEVEL.LEVEL_2));
        Assert.True(Game.RunUntil(() => !lever.sand1.enabled, 10));
        Ride(Object.FindObjectOfType<S16ElevatorBasketBehaviour>());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 15));
        Assert.Equal(LOCATION.CLIFF_ELEVATOR_POOL, Engine.GetSceneManager().GetCurrentLocation());
        Assert.False(flags.GetState(FLAG_STATE_ID.S16_CHARACTER_LEVER_POSITION));

        flags.UnsetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION);
        Down(SCENE.MINE);
        Assert.Equal("Mii has been here before.", Game.Balloon().text);

        // The car off the track does not ride. The crane: over the car, magnet on, back over the track, magnet off.
        S17MineCarBehaviour car = Object.FindObjectOfType<S17MineCarBehaviour>();
        Assert.True(Game.RunUntil(() => !Game.Balloon().gameObject.activeInHierarchy, 10));
        Game.Tap(car);
        Assert.Equal("A mine car.", Game.Balloon().text);
        Crane("Button LEFT", FLAG_STATE_ID.S17_MAGNET_LOCATION_2);
        Crane("Crane Lever", FLAG_STATE_ID.S17_CAR_ON_MAGNET);
        Crane("Button RIGHT", FLAG_STATE_ID.S17_MAGNET_LOCATION_1);
        Crane("Button BACKWARD", FLAG_STATE_ID.S17_MAGNET_LOCATION_4);
        Assert.Equal(GameObject.Find("Magnet").transform.position, car.transform.position);
        Crane("Crane Lever", FLAG_STATE_ID.S17_CAR_LOCATION_4);
        Assert.True(Game.RunUntil(() => !flags.GetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET), 1));
        Assert.Equal(GameObject.Find("Car L4").transform.position, car.transform.position);
        Assert.Contains("STATE#S17_CAR_LOCATION_4", Game.Save(data, LEVEL.LEVEL_2));

        // The ride: to the bridge (achievement), over it to the dump.
        Ride(car);
        Assert.True(Game.Achieved("GO_TO_DUMP"));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.BRIDGE), 30));
        S18BridgeCarBehaviour bridgeCar = Object.FindObjectOfType<S18BridgeCarBehaviour>();
        Assert.True(Game.RunUntil(() => bridgeCar.transform.position == bridgeCar.dumpLocation.position, 15));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DUMP), 5));

        // Back as the dump's rail car leaves: over the bridge to the mine, Mii walks to the elevator, the car rides again.
        Engine.GetSceneManager().ChangeScene(SCENE.BRIDGE, LOCATION.BRIDGE_FROM_DUMP, false);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MINE) && Game.Playable(), 40));
        Assert.Equal(LOCATION.MINE_FROM_BRIDGE, Engine.GetSceneManager().GetCurrentLocation());
        Assert.Equal(GameObject.Find("Path To Elevator End").transform.position,
            Engine.GetCharacterMotor().transform.position);
        Game.Tap(Object.FindObjectOfType<S17MineCarBehaviour>());
        Assert.Equal(GameState.MultipleActionsPanel, Game.State);
    }

    // The cliff's elevator basket let down (from the pool or the bin, as its flag says), until the scene reached
    // gives touch.
    static void Down(SCENE to)
    {
        Engine.GetSceneManager().ChangeScene(SCENE.DESERT, LOCATION.DEFAULT_LOCATION);
        Assert.True(Game.RunUntil(() => Game.InScene(to) && Game.Playable(), 30));
    }

    #region Scene content (one view: every arrival and cinematic holds the camera there)

    static readonly Vector3 CameraPlace = new Vector3(5f, 1.5f, 1f);
    static readonly Vector3 CameraLookAt = new Vector3(5f, 1f, 5f);

    static void Locations(params LOCATION[] names)
    {
        foreach (LOCATION name in names)
        {
            LocationController location = Scenes.Make<LocationController>(name.ToString());
            location.transform.position = new Vector3(5f, 0f, 5f);
            location.playerInitTransform = location.transform;
            location.cameraInitPosition = Game.Place(CameraPlace, "Camera");
            location.cameraInitLookAtPositio = Game.Place(CameraLookAt, "Look At");
        }
    }

    static void Desert(GameObject init)
    {
        AudioSource sound = init.AddComponent<AudioSource>();
        CinematicCameraController hold = Ccc(3f);
        DesertInit desert = init.AddComponent<DesertInit>();
        GameObject elevator = Scenes.Make("Elevator", Scenes.Make("Elevator System").transform);
        Game.Clip(elevator.transform, "elevator-down-platform", 3f);
        Transform floor = Scenes.Make("Floor", elevator.transform).transform;
        Transform stop = Game.Place(new Vector3(5f, 0f, 8f), "Elevator Stop");
        Scenes.Set(desert, "elevator", elevator, "characterParenting", floor, "elevatorPositionPlatform", stop,
            "elevatorPositionTrapDoor", stop, "elevatorAudioSource", sound, "windAudioLoop",
            init.AddComponent<WELVEREX_AudioLoop>(), "cccPlatform", hold, "cccMine", hold, "cccAboveTrapDoor", hold);

        S16LeverBehaviour lever = Game.Tappable<S16LeverBehaviour>("Lever", new Vector3(4f, 1f, 6f));
        GameObject trapDoor = Scenes.Make("Trap Door");
        Game.Clip(trapDoor.transform, "trap-door-open", 3f);
        ParticleSystem sandFall = Scenes.Make<ParticleSystem>("Sand Fall");
        MeshRenderer sand = Scenes.Make<MeshRenderer>("Sand");
        Scenes.Set(lever, "trapDoor", trapDoor, "cccTrapDoor", hold, "cccWalkToLever", hold,
            "pathToLever", Walk("Path To Lever", new Vector3(4f, 0f, 5.5f)), "sandPS1", sandFall, "sandPS2", sandFall,
            "sand1", sand, "sand2", sand, "trapDoorAudioSource", sound, "leverAudioSource", sound);

        Scenes.Set(Game.Tappable<S16ElevatorBasketBehaviour>("Basket", new Vector3(6f, 1f, 6f)), "elevator", elevator,
            "characterParenting", floor, "cccAboveTrapDoorReverse", hold, "cccPlatformReverse", hold,
            "cccPlatformRevers_2", hold, "elevatorAudioSource", sound);
    }

    // The mine: its elevator, the rail car (a body for the magnet's joint) on the track, the crane's chain with the
    // magnet over four places (centre, left, right, on the track) and the car's places below, four buttons, the lever.
    static void Mine(GameObject init)
    {
        Locations(LOCATION.MINE_FROM_DESERT, LOCATION.MINE_FROM_BRIDGE);
        AudioSource sound = init.AddComponent<AudioSource>();
        CinematicCameraController hold = Ccc(5f);
        CharacterMotionController toElevator = Walk("Path To Elevator", new Vector3(5f, 0f, 6.5f));
        S17ElevatorBasketBehaviour elevator = Scenes.Make<S17ElevatorBasketBehaviour>("Mine Elevator");
        Scenes.Set(elevator, "basketSystem", elevator.gameObject,
            "elevatorDownAnimationClip", Game.Clip(elevator, "elevator-down", 3f), "elevatorAudioSource", sound,
            "elevatorCharacterParentingPivot", elevator.transform);

        S17MineCarBehaviour car = Game.Tappable<S17MineCarBehaviour>("Mine Car", new Vector3(5f, 0f, 12f));
        car.gameObject.AddComponent<Rigidbody>();
        car.gameObject.AddComponent<FixedJoint>();
        AnimationClip ride = Game.Clip(car, "car-ride", 5f);
        CharacterMotionController intoCar = Walk("Path Into Car", new Vector3(5f, 0f, 12f));
        Scenes.Set(car, "carToBridgeAnimationClip", ride, "carFromBridgeAnimationClip", ride, "backDoor", car.gameObject,
            "backDoorOpenAnimationClip", Game.Clip(car, "back-door-open", 1f), "characterParenting", car.transform,
            "cccToBridge", hold, "pathElevatorToCar1_5", intoCar, "pathElevatorToCar2", intoCar, "cartAudio", sound,
            "toTheDumpMusicClip", new AudioClip());
        Scenes.Set(init.AddComponent<MineInit>(), "elevatorBehaviour", elevator, "cccElevatorDown", hold,
            "cccFromBridge", hold, "carBehaviour", car, "pathElevatorToGround", toElevator,
            "pathCarToElevator", toElevator);

        S17MagnetBehaviour crane = Scenes.Make<S17MagnetBehaviour>("Crane Chain");
        GameObject magnet = Scenes.Make("Magnet", crane.transform);
        float[] x = { 5f, 3f, 7f, 5f };
        float[] z = { 9f, 9f, 9f, 12f };
        Scenes.Set(crane, "chainPivot", crane.transform, "magnetPivot", magnet.transform, "carPivot", car.transform,
            "magnetRigidbody", magnet.AddComponent<Rigidbody>(), "magnetMeshCollider", magnet.AddComponent<BoxCollider>(),
            "magnetAudio", magnet.AddComponent<AudioSourceManager>(), "chainAudioSource", sound, "cartAudioSource", sound,
            "magnetlocation", x.Select((_, i) => Game.Place(new Vector3(x[i], 3f, z[i]), "Magnet L" + (i + 1))).ToArray(),
            "carLocation", x.Select((_, i) => Game.Place(new Vector3(x[i], 0f, z[i]), "Car L" + (i + 1))).ToArray());
        for (S17ButtonBehaviour.BUTTON kind = S17ButtonBehaviour.BUTTON.LEFT; kind <= S17ButtonBehaviour.BUTTON.BACKWARD;
            kind++)
        {
            S17ButtonBehaviour button = Game.Tappable<S17ButtonBehaviour>("Button " + kind,
                new Vector3(2.5f + (int)kind, 2.5f, 4f));
            Scenes.Set(button, "button", kind, "magnetBehaviour", crane, "buttonAudioSource", sound,
                "buttonAnimationClip", Game.Clip(button, "button-push", 0.5f));
        }
        S17LeverBehaviour lever = Game.Tappable<S17LeverBehaviour>("Crane Lever", new Vector3(7.5f, 2.5f, 4f));
        Scenes.Set(lever, "magnetBehaviour", crane, "leverAudioSource", sound,
            "leverAnimationClip", Game.Clip(lever, "crane-lever", 1f));
    }

    static void Bridge(GameObject init)
    {
        Locations(LOCATION.BRIDGE_FROM_MINE, LOCATION.BRIDGE_FROM_DUMP);
        S18BridgeCarBehaviour car = Scenes.Make<S18BridgeCarBehaviour>("Bridge Car");
        Scenes.Set(car, "characterParenting", car.transform, "mineLocation", Game.Place(new Vector3(0f, 0f, 10f), "Mine Side"),
            "dumpLocation", Game.Place(new Vector3(10f, 0f, 10f), "Dump Side"));
        FadeMeshFX title = Scenes.Make<FadeMeshFX>("Title");
        title.thisMeshRenderer = title.gameObject.AddComponent<MeshRenderer>();
        title.thisMeshRenderer.sharedMaterial = new Material();
        Scenes.Set(init.AddComponent<BridgeInit>(), "carBehaviour", car, "titlesFadeFX", new[] { title, title });
    }

    static CinematicCameraController Ccc(float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("CCC");
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(CameraPlace, "Camera"), lookAt = Game.Place(CameraLookAt, "Look At"), duration = duration
        };
        ccc.cameraLocations = new[] { shot, shot };
        return ccc;
    }

    static CharacterMotionController Walk(string name, Vector3 to)
    {
        CharacterMotionController path = Scenes.Make<CharacterMotionController>(name);
        path.characterLocation = new[] { Game.Place(to, name + " End") };
        return path;
    }

    #endregion

    #region Playing

    // A crane control tapped, then the flag its move or magnet sets.
    static void Crane(string control, FLAG_STATE_ID flag)
    {
        Game.Tap(GameObject.Find(control).transform);
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(flag), 5));
    }

    // The object tapped and its multiple-actions panel's first button pressed.
    static void Ride(Component target)
    {
        Game.Tap(target);
        Assert.True(Game.RunUntil(() => Game.State == GameState.MultipleActionsPanel, 1));
        GameObject.Find("Multiple Actions/Buttons").GetComponentsInChildren<ActionButton>()[0]
            .GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        StandIn.RunFrames(1);
    }

    #endregion
}
