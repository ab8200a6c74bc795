using System.Linq;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using WELVEREX.FX.Lighting;
using Xunit;
using ORGAN_LEVER = S15OrganLeverBehaviour.ORGAN_LEVER;

// S14 Underwater (level 1): Gilly (S14FishBehaviour) flees the empty bowl, falls for the worm, then the bowl catches
// her → CLIFF. S15 Cave (level 2): the light switch through LightmapManager, the organ's levers (one down per side)
// and button printing the score of the lever pair, the elevator → ROOM.
public class UnderwaterAndCaveTests
{
    [Fact]
    public void TheWormLuresGillyAndTheEmptyBowlThenCatchesHer()
    {
        NewProcess.Run(typeof(UnderwaterAndCaveTests), nameof(CatchGilly), Game.NewDataFolder());
    }

    [Fact]
    public void TheLitOrganPrintsOnlyThePairsScoreAndTheElevatorGoesUpToTheRoom()
    {
        NewProcess.Run(typeof(UnderwaterAndCaveTests), nameof(PlayTheOrgan), Game.NewDataFolder());
    }

    static Texture2D s_DarkMap = new Texture2D(), s_LitMap = new Texture2D();

    static void CatchGilly(string data)
    {
        Arrive(data, LEVEL.LEVEL_1, SCENE.UNDERWATER, Underwater);
        S14FishBehaviour gilly = Object.FindObjectOfType<S14FishBehaviour>();

        // Before the worm the bowl is refused and kept; she flees.
        Use(INVENTORY_ITEM.FISH_BOWL_EMPTY, gilly);
        Assert.Equal(Language.T("D14_FISH_TRY_TO_CATCH_WITH_BOWL"), Game.Balloon().text);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 3));
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.FISH_BOWL_EMPTY));
        StandIn.RunSeconds(2f); // she slows down, the camera turns back from Mii's words

        // The worm is used up; Gilly swims to it and falls in love (achievement, saved).
        Use(INVENTORY_ITEM.WORM, gilly);
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.WORM));
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S14_WORM_USED) && Engine.IsTouchEnabled(), 30));
        Assert.True(Vector3.Distance(gilly.fishPosition[3].position, gilly.fishPivot.position) < 0.3f);
        Assert.True(Game.Achieved("FISH_AND_WORM"));
        Assert.Contains("STATE#S14_WORM_USED", Game.Save(data, LEVEL.LEVEL_1));

        // Now the bowl catches her and Mii goes back to the cliff with her.
        Use(INVENTORY_ITEM.FISH_BOWL_EMPTY, gilly);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 20));
        Assert.Equal(1, WELVEREX_Inventory.GetItemsCount());
        Assert.Equal("FISH_BOWL", WELVEREX_Inventory.GetItemNameAtIndex(0));
        Assert.Contains("STATE#S14_FISH_TAKEN", Game.Save(data, LEVEL.LEVEL_1));
    }

    static void PlayTheOrgan(string data)
    {
        Arrive(data, LEVEL.LEVEL_2, SCENE.CAVE, Cave);
        GameObjectsState flags = Engine.GetGameObjectsState();
        S15LightSwitchBehaviour lights = Object.FindObjectOfType<S15LightSwitchBehaviour>();

        // Dark on arrival; the switch applies the lit lighting state and the light is saved.
        Assert.Same(s_DarkMap, LightmapSettings.lightmaps[0].lightmapColor);
        Game.Tap(lights);
        Assert.True(Game.RunUntil(() => lights.organGlass.enabled && Engine.IsTouchEnabled(), 5));
        Assert.Same(s_LitMap, LightmapSettings.lightmaps[0].lightmapColor);
        Assert.True(GameObject.Find("Lit").activeSelf);
        Assert.False(lights.lightOffColliders[0].enabled);
        Assert.Contains("STATE#S15_LIGHTS_ON", Game.Save(data, LEVEL.LEVEL_2));

        // At the organ: L1 down, then L2 is stuck; the pair L1+R1 plays its melodies but the button prints nothing.
        Game.Tap(Object.FindObjectOfType<S15OrganLocationBehaviour>());
        Assert.True(Game.RunUntil(() => Lever(ORGAN_LEVER.L1).GetComponent<Collider>().enabled && Engine.IsTouchEnabled(), 10));
        S15OrganMusicBehaviour music = Object.FindObjectOfType<S15OrganMusicBehaviour>();
        S15OrganButtonBehaviour button = Object.FindObjectOfType<S15OrganButtonBehaviour>();
        Game.Tap(Lever(ORGAN_LEVER.L1));
        Game.Tap(Lever(ORGAN_LEVER.L2));
        Game.Tap(Lever(ORGAN_LEVER.R1));
        Assert.True(Game.RunUntil(() => music.sourceL.clip == music.melodyL[0] && music.sourceR.clip == music.melodyR[0] && music.sourceR.isPlaying, 5));
        Assert.False(flags.GetState(FLAG_STATE_ID.S15_LEVER_L2_DOWN));
        Game.Tap(button);
        Assert.True(button.GetComponent<Animation>().IsPlaying("engine-button-push"));
        StandIn.RunSeconds(3f);
        Assert.True(Engine.IsTouchEnabled());
        Assert.Equal(0, WELVEREX_Inventory.GetItemsCount());

        // L1 and R1 tapped again go up; L3 and R3 down print the score of trust on its own sheet (achievement).
        Game.Tap(Lever(ORGAN_LEVER.L1));
        Game.Tap(Lever(ORGAN_LEVER.R1));
        Assert.True(Game.RunUntil(() => !flags.GetState(FLAG_STATE_ID.S15_LEVER_L1_DOWN) && !flags.GetState(FLAG_STATE_ID.S15_LEVER_R1_DOWN), 3));
        Game.Tap(Lever(ORGAN_LEVER.L3));
        Game.Tap(Lever(ORGAN_LEVER.R3));
        Assert.True(Game.RunUntil(() => music.sourceL.clip == music.melodyL[2] && music.sourceR.clip == music.melodyR[2], 5));
        Game.Tap(button);
        Assert.True(Game.RunUntil(() => button.scoreTrust.enabled, 5));
        Assert.False(button.scoreSadness.enabled || button.scorePlaytime.enabled);
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S15_SCORE_TRUST_TAKEN) && Engine.IsTouchEnabled(), 15));
        Assert.Equal(1, WELVEREX_Inventory.GetItemsCount());
        Assert.Equal("SCORE_TRUST", WELVEREX_Inventory.GetItemNameAtIndex(0));
        Assert.True(Game.Achieved("SCORE_OF_TRUST"));

        // Pressed again, the score already taken is not printed again.
        Game.Tap(button);
        Assert.Equal(Language.T("D15_ORGAN_BUTTON_1"), Game.Balloon().text);
        Engine.GetDialogBallon().Hide();
        StandIn.RunSeconds(2f); // the camera turns back from Mii's words

        // The elevator's up button takes Mii to the room's trap door, saved.
        Game.Tap(Object.FindObjectOfType<S15ElevatorBehaviour>());
        Assert.True(Game.RunUntil(() => Game.State == GameState.MultipleActionsPanel, 1));
        GameObject.Find("Multiple Actions/Buttons").GetComponentInChildren<ActionButton>().GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 15));
        Assert.Equal(LOCATION.ROOM_TRAP_DOOR, Engine.GetSceneManager().GetCurrentLocation());
        Assert.Contains("INV#SCORE_TRUST", Game.Save(data, LEVEL.LEVEL_2));
    }

    // A first start played until the intro gives touch, the level begun in its (empty) first scene, then the scene
    // changed to as the game does, until its intro gives touch back to the player camera.
    static void Arrive(string data, LEVEL level, SCENE scene, System.Action<GameObject> content)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.CLIFF);
        Game.RegisterScene(SCENE.ROOM, init =>
        {
            LocationController trapDoor = Scenes.Make<LocationController>(LOCATION.ROOM_TRAP_DOOR.ToString());
            trapDoor.playerInitTransform = trapDoor.cameraInitLookAtPositio = Game.Place(new Vector3(5f, 1f, 5f));
            trapDoor.cameraInitPosition = Game.Place(new Vector3(5f, 1.5f, 1f));
        });
        Game.RegisterScene(scene, content);
        Engine.GetTaskManager().GoToLevel(level);
        Assert.True(Game.RunUntil(() => !Game.InScene(SCENE.TREE_OF_LIFE_INTRO) && Game.State == GameState.Play, 10));
        Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(scene) && Engine.IsTouchEnabled() && Engine.GetActiveCamera() == Engine.GetPlayerCamera(), 15));
    }

    // The pond: its _INIT and Gilly, under a pivot, swimming among three places and to the worm's (the last).
    static void Underwater(GameObject init)
    {
        UnderwaterInit underwater = init.AddComponent<UnderwaterInit>();
        underwater.cccInit = underwater.cccLove = Ccc();
        underwater.dirtGameObject = Scenes.Make("Dirt");
        underwater.dirtPS = Scenes.Make<ParticleSystem>("Particles");

        Transform pivot = Game.Place(new Vector3(5f, 1f, 8f));
        S14FishBehaviour gilly = Tappable<S14FishBehaviour>(pivot.position, INVENTORY_ITEM.FISH_BOWL_EMPTY, INVENTORY_ITEM.WORM);
        gilly.transform.SetParent(pivot, true);
        Scenes.Make<SkinnedMeshRenderer>("Gilly Mesh", gilly.transform);
        gilly.fishPivot = pivot;
        gilly.fishTarget = Game.Place(pivot.position);
        gilly.fishPosition = new[] { new Vector3(3.5f, 1f, 8f), new Vector3(6.5f, 1f, 8f), new Vector3(5f, 2.5f, 8f), new Vector3(5f, 1f, 7f) }
            .Select(p => Game.Place(p)).ToArray();
        gilly.fishEyes = gilly.wormEyes = Scenes.Make<MeshRenderer>("Eyes");
        gilly.worm = Scenes.Make("Worm");
        Scenes.Make<SkinnedMeshRenderer>("Worm Mesh", gilly.worm.transform).gameObject.AddComponent<Animation>();
        gilly.cccLove = underwater.cccLove;
        gilly.tail = gilly.gameObject;
        gilly.fishSound = gilly.bubbleAudioSource = gilly.heartAudioSource = gilly.gameObject.AddComponent<AudioSource>();
        gilly.bubbleParticleSystem = gilly.heartParticleSystem = underwater.dirtPS;
    }

    // The cave: its _INIT, the lightmap manager with a dark and a lit state, the switch, the organ's place, levers
    // L1-L3, the button and levers R1-R3 in a row (tappable once Mii is at the organ), the elevator.
    static void Cave(GameObject init)
    {
        LightmapSettings.lightmaps = new[] { new LightmapData() };
        Scenes.Set(Scenes.Make<LightmapManager>("Lightmaps"), "sceneLightingStates", new[]
        {
            new SceneLightingState { lightmapColors = new[] { s_DarkMap } },
            new SceneLightingState { lightmapColors = new[] { s_LitMap }, gameObjects = new[] { Scenes.Make("Lit") } }
        });
        CinematicCameraController ccc = Ccc();
        AudioSource audio = Scenes.Make<AudioSource>("Audio");

        S15LightSwitchBehaviour lights = Tappable<S15LightSwitchBehaviour>(new Vector3(3f, 3f, 8f));
        lights.lever = lights.gameObject;
        lights.yellowLamp = lights.cyanLamp = new[] { lights.gameObject };
        lights.organGlass = Scenes.Make<MeshRenderer>("Organ Glass");
        lights.lightOffColliders = new Collider[] { Scenes.Make<BoxCollider>("Darkness") };
        lights.leverAudioSource = lights.lightsAudioSource = audio;

        S15OrganMusicBehaviour music = Scenes.Make<S15OrganMusicBehaviour>("Organ Music");
        music.sourceL = music.gameObject.AddComponent<AudioSource>();
        music.sourceR = music.gameObject.AddComponent<AudioSource>();
        music.melodyL = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        music.melodyR = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        GameObject cylinder = Scenes.Make<MeshRenderer>("Music Cylinder").gameObject;
        cylinder.AddComponent<Animation>();

        Collider[] organ = new Collider[7];
        for (int i = 0; i < 7; i++)
        {
            Vector3 place = new Vector3(0.5f + i * 1.5f, 1f, 8f);
            organ[i] = i == 3 ? Tappable<S15OrganButtonBehaviour>(place).GetComponent<Collider>() : Tappable<S15OrganLeverBehaviour>(place).GetComponent<Collider>();
            organ[i].enabled = false;
            S15OrganLeverBehaviour lever = organ[i].GetComponent<S15OrganLeverBehaviour>();
            if (lever != null)
            {
                lever.organLever = (ORGAN_LEVER)(i - i / 4);
                lever.name = "Lever " + lever.organLever;
                lever.musicCylinder = lever.musicCylinderMain = cylinder;
                lever.organMusicBehaviour = music;
                lever.leverAudioSource = lever.leverBlockedAudioSource = lever.pneumaticUpAudioSource = lever.pneumaticDownAudioSource = audio;
            }
        }
        S15OrganButtonBehaviour button = organ[3].GetComponent<S15OrganButtonBehaviour>();
        Game.Clip(button, "engine-button-push", 0.5f);
        button.scoresPivot = cylinder;
        button.scoreTrust = Scenes.Make<MeshRenderer>("Score Trust");
        button.scoreSadness = Scenes.Make<MeshRenderer>("Score Sadness");
        button.scorePlaytime = Scenes.Make<MeshRenderer>("Score Playtime");
        button.cccOrgan = ccc;
        button.buttonAudioSource = button.printAudioSource = audio;

        S15OrganLocationBehaviour location = Tappable<S15OrganLocationBehaviour>(new Vector3(5f, 3f, 8f));
        location.cccOrgan = location.cccOrganPath = ccc;
        location.organPath = Scenes.Make<CharacterMotionController>("Organ Path");
        location.organPath.characterLocation = new[] { Game.Place(new Vector3(5f, 0f, 6f)) };
        location.colliderToEnable = organ;

        S15ElevatorBehaviour elevator = Tappable<S15ElevatorBehaviour>(new Vector3(7f, 3f, 8f));
        elevator.characterParenting = Game.Place(new Vector3(7f, 0f, 6f));
        elevator.elevatorAudioSource = audio;
        Scenes.Set(init.AddComponent<CaveInit>(), "cinematicCameraController", ccc, "elevator", elevator.gameObject,
            "characterParenting", elevator.characterParenting, "m_LightSwitchBehaviour", lights);
    }

    static S15OrganLeverBehaviour Lever(ORGAN_LEVER lever)
    {
        return GameObject.Find("Lever " + lever).GetComponent<S15OrganLeverBehaviour>();
    }

    // A one-second cinematic holding the camera at the player camera's place (the DEFAULT_LOCATION's).
    static CinematicCameraController Ccc()
    {
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(new Vector3(5f, 1.5f, 1f)), lookAt = Game.Place(new Vector3(5f, 1f, 5f)), duration = 1f
        };
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("Cinematic");
        ccc.cameraLocations = new[] { shot, shot };
        return ccc;
    }

    // The behaviour on an interactive object (taking the items), with a collider on its layer and an Animation.
    static T Tappable<T>(Vector3 position, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        GameObject target = Game.Tappable(typeof(T).Name, position);
        target.AddComponent<Animation>();
        return Game.Interactive(target.AddComponent<T>(), items);
    }

    // The item put in the inventory (if not there) and chosen as its item button does, then the object tapped.
    static void Use(INVENTORY_ITEM item, Component target)
    {
        if (!WELVEREX_Inventory.HasItem(item))
        {
            Engine.GetInventory().AddItem(item);
        }
        Engine.GetInventory().SelectItem(item);
        StandIn.RunFrames(1);
        Game.Tap(target);
    }
}
