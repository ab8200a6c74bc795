using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// S12 Cliff, chapter 1 (CliffInit's intro): the ant's coffee seed planted and watered down the U gutter blooms into
// coffee seeds, the worm is taken; the cup is filled and Mo's door ends the chapter only once the pond is clean.
public class CliffChapterOneTests
{
    [Fact]
    public void TheAntsCoffeeSeedPlantedAndWateredBloomsIntoCoffeeSeeds()
    {
        NewProcess.Run(typeof(CliffChapterOneTests), nameof(GrowCoffee), Game.NewDataFolder());
    }

    [Fact]
    public void MosDoorEndsChapterOneOnlyOnceThePondIsClean()
    {
        NewProcess.Run(typeof(CliffChapterOneTests), nameof(EndChapterOne), Game.NewDataFolder());
    }

    // The camera's place, looking north over Mii, the tap targets and the worm's holes.
    static readonly Vector3 Eye = new Vector3(-14f, 2f, -5f);
    static readonly Vector3 Mii = new Vector3(-14f, 0f, 0f);

    // A first start until the intro gives touch, level 1 begun in the room, its door taken to the cliff as
    // S11DoorBehaviour does before the chapter's intro; the intro plays and its narrative is closed.
    static void BeginChapterOne(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        Game.RegisterScene(SCENE.CLIFF, Cliff);
        Engine.GetTaskManager().NextLevel();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 15));
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.CLIFF_CHAPTER1_INTRO, false);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S12_CHAPTER_1_INTRO_DONE) && Engine.IsTouchEnabled(), 60));
        Assert.Equal(Language.T("TITLE_CHAPTER_1"), GameObject.Find("Narrative Menu/Header").GetComponent<Text>().text);
        Assert.Contains("TASK#LEVEL1_CLEAN_POND", Game.Save(data, LEVEL.LEVEL_1));
        GameObject.Find("Narrative Menu/Close Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 2));
    }

    // The cliff with what the chapter 1 intro and the tested chains use; tap targets in a row north of Mii.
    static void Cliff(GameObject init)
    {
        LocationController intro = Scenes.Make<LocationController>(LOCATION.CLIFF_CHAPTER1_INTRO.ToString());
        Scenes.Set(intro, "playerInitTransform", Game.Place(Mii), "cameraInitPosition", Game.Place(Eye),
            "cameraInitLookAtPositio", Game.Place(Mii));
        CliffInit cliff = init.AddComponent<CliffInit>();
        Scenes.Set(cliff, "dynamicDawnLight", Scenes.Make<Light>("Dawn"), "moonMeshRenderer", Scenes.Make<MeshRenderer>("Moon"),
            "windowMeshRenderer", Scenes.Make<MeshRenderer>("Window"), "airballoonSystem", Scenes.Make("Airballoon"),
            "colliders", new Collider[0], "introCamera", Scenes.Make<Camera>("Intro Camera"),
            "introSkydomCamera", Scenes.Make<MainCameraParenting>("Skydom Camera").gameObject.AddComponent<Camera>(),
            "pathChapter1Intro", Walk(Mii), "pathMiiToPondChapter1Intro", Walk(Mii), "cameraIntitLocation", Game.Place(Eye),
            "cccChapter1Intro", new[] { null, null, Ccc(2f) });
        cliff.introCamera.enabled = false;
        Animation shots = cliff.introCamera.gameObject.AddComponent<Animation>();
        cliff.chapter1IntroCameraAnimationClip = new[] { Game.Clip(shots, "intro-1", 1f), Game.Clip(shots, "intro-2", 1f) };

        Transform wormHole = Game.Place(new Vector3(0f, -50f, 0f));
        S12WormBehaviour worm = Tappable<S12WormBehaviour>(0, wormHole);
        Scenes.Set(worm, "body", worm.gameObject.AddComponent<SkinnedMeshRenderer>(), "eyes", Scenes.Make<MeshRenderer>("Eyes"),
            "worm", wormHole.gameObject, "wormDialoguePivot", worm.transform, "wormPopAudioSource", worm.GetComponent<AudioSource>());
        Game.Clip(worm.gameObject.AddComponent<Animation>(), "worm", 2f);
        Tappable<S12GroundBehaviour>(0).wormBehaviour = worm;

        Game.Place(Spot(1)).name = "Ant Parenting Point";
        Tappable<S12CoffeeSeedBehaviour>(1).name = "coffee-seed(Clone)";
        S12GroundHoleBehaviour hole = Tappable<S12GroundHoleBehaviour>(2, null, INVENTORY_ITEM.COFFEE_SEED);
        Game.Place(Spot(2)).SetParent(hole.transform);
        hole.goundHoleAudioSource = hole.GetComponent<AudioSource>();

        S12GutterUBehaviour gutter = Tappable<S12GutterUBehaviour>(3);
        GameObject[] falls = { Scenes.Make("Waterfall 1"), Scenes.Make("Waterfall 2") };
        Scenes.Set(gutter, "cccGutter", Ccc(3f), "waterfall1", falls[0], "waterfall2", falls[1],
            "waterAudioSource", falls.Select(fall => fall.AddComponent<AudioSource>()).ToArray(),
            "gutterAudioSource", gutter.GetComponent<AudioSource>(), "groundHoleAudioSource", hole.goundHoleAudioSource);
        foreach (GameObject fall in falls)
        {
            Game.Clip(fall.AddComponent<Animation>(), "waterfall 1", 1f);
        }
        S12CoffeeTreeBehaviour tree = Tappable<S12CoffeeTreeBehaviour>(4, Game.Place(Spot(4)));
        tree.transform.parent.name = "coffee-tree(Clone)";
        Game.Clip(tree.gameObject.AddComponent<Animation>(), "coffee-tree-bloom", 1f);

        S12WaterBehaviour pond = Tappable<S12WaterBehaviour>(5, null, INVENTORY_ITEM.CUP_EMPTY, INVENTORY_ITEM.CUP_WATER);
        Scenes.Set(pond, "waterMeshRenderer", pond.GetComponent<MeshRenderer>(),
            "dirtyWaterMaterial", new Material(), "dirtGameObject", Scenes.Make("Dirt"), "underwaterSceneObjects", Scenes.Make("Under"),
            "waterAudioLoop", Scenes.Make<AudioSource>("Loop").gameObject.AddComponent<WELVEREX_AudioLoop>());
        S12UDoorBehaviour door = Tappable<S12UDoorBehaviour>(6);
        Scenes.Set(door, "cmcDoor", Walk(Mii), "cccDoor", Ccc(2f), "cccMissingMo", new[] { Ccc(2f), Ccc(2f), Ccc(2f) },
            "missimgMoCharacterLocation", new[] { Game.Place(Mii), Game.Place(Mii), Game.Place(Mii) },
            "knockDoorAudioSource", door.GetComponent<AudioSource>());
    }

    static Vector3 Spot(int i) => new Vector3(-17.6f + 1.2f * i, 0.5f, 5f);

    // A cinematic that holds the camera at the eye, looking at Mii.
    static CinematicCameraController Ccc(float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("CCC");
        var shot = new CinematicCameraController.CameraLocation { location = Game.Place(Eye), lookAt = Game.Place(Mii), duration = duration };
        ccc.cameraLocations = new[] { shot, shot };
        return ccc;
    }

    static CharacterMotionController Walk(Vector3 to)
    {
        CharacterMotionController path = Scenes.Make<CharacterMotionController>("Path");
        path.estimatedDuration = 1f;
        path.characterLocation = new[] { Game.Place(to) };
        return path;
    }

    // An object the player taps at a spot (or its parent's place), seen and heard.
    static T Tappable<T>(int spot, Transform parent = null, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        GameObject target = Game.Tappable(typeof(T).Name, parent == null ? Spot(spot) : parent.position, parent);
        target.AddComponent<MeshRenderer>();
        target.AddComponent<AudioSource>();
        return Game.Interactive(target.AddComponent<T>(), items);
    }

    static void GrowCoffee(string data)
    {
        BeginChapterOne(data);
        S12GutterUBehaviour gutter = Find<S12GutterUBehaviour>();
        Collider tree = Find<S12CoffeeTreeBehaviour>().GetComponent<Collider>();

        // Water down the U gutter with nothing planted: the waterfalls run, the tree stays closed.
        Tap(gutter);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 5));
        StandIn.RunSeconds(3f);
        Assert.False(Game.Flag(FLAG_STATE_ID.S12_COFFEE_TREE_BLOOMED) || tree.enabled);

        // The seed the ant carries: taken (achievement), then planted in the ground hole.
        S12CoffeeSeedBehaviour seed = Find<S12CoffeeSeedBehaviour>();
        Assert.Equal("Ant Parenting Point", seed.transform.parent.name);
        Tap(seed);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S12_COFFEE_SEED_TAKEN) && Engine.IsTouchEnabled(), 5));
        Assert.True(Has(INVENTORY_ITEM.COFFEE_SEED));
        Assert.True(Game.Achieved("COFFEE_BEAN"));
        S12GroundHoleBehaviour hole = Find<S12GroundHoleBehaviour>();
        Use(INVENTORY_ITEM.COFFEE_SEED, hole);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S12_COFFEE_SEED_IN_GROUND) && Engine.IsTouchEnabled(), 3));
        Assert.False(Has(INVENTORY_ITEM.COFFEE_SEED));
        Assert.Same(hole.transform.GetChild(0), seed.transform.parent);

        // Watered now, the seed gives way to the blooming tree, whose seeds are taken.
        Tap(gutter);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S12_COFFEE_TREE_BLOOMED), 10));
        Assert.True(seed == null && tree.enabled);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 3));
        Tap(tree);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S12_COFFEE_TREE_TAKEN) && Engine.IsTouchEnabled(), 5));
        Assert.Contains("INV#COFFEE_SEEDS", Game.Save(data, LEVEL.LEVEL_1));

        // The ground shows the worm in one of its holes, its balloon over it: a tap there hides the balloon, the
        // next takes the worm.
        S12WormBehaviour worm = Find<S12WormBehaviour>();
        Tap(Find<S12GroundBehaviour>());
        GameObject balloon = Game.Balloon().gameObject;
        Assert.True(Game.RunUntil(() => Game.Balloon().text == Language.T("D12_WORM") && balloon.activeInHierarchy && Engine.IsTouchEnabled(), 2));
        Assert.True(worm.transform.position.x < -7f);
        Tap(worm);
        Assert.False(balloon.activeInHierarchy);
        Tap(worm);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S12_WORM_TAKEN) && Engine.IsTouchEnabled(), 5));
        Assert.Contains("INV#WORM", Game.Save(data, LEVEL.LEVEL_1));
        StandIn.RunSeconds(1.2f);
        Assert.True(worm == null);
    }

    static void EndChapterOne(string data)
    {
        BeginChapterOne(data);
        S12WaterBehaviour pond = Find<S12WaterBehaviour>();
        S12UDoorBehaviour door = Find<S12UDoorBehaviour>();
        Engine.GetInventory().AddItem(INVENTORY_ITEM.CUP_EMPTY);

        // The dirty pond: no water for the cup, which is rejected and kept; Mo's door is only looked at.
        Use(INVENTORY_ITEM.CUP_EMPTY, pond);
        Assert.True(Game.RunUntil(() => Game.Balloon().text == Language.T("D12_TAKE_DIRTY_WATER") && Engine.IsTouchEnabled(), 3));
        Assert.Equal(INVENTORY_ITEM.NULL, Engine.GetInventory().GetSelectedItem());
        Assert.True(Has(INVENTORY_ITEM.CUP_EMPTY));
        Tap(door);
        Assert.True(Game.RunUntil(() => Game.Balloon().text == Language.T("D12_MO_DOOR_EXAMINE_CHAP1_2"), 10));
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 10));
        Assert.Equal(LEVEL.LEVEL_1, LevelManager.CurrentLevel);

        // The pond as the underwater drain (S14ShiphonBehaviour) and the smokestack's rain (S12CloudBehaviour) leave
        // it, neither dirty nor empty: the cup is filled.
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_POND_DIRTY);
        Use(INVENTORY_ITEM.CUP_EMPTY, pond);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S12_CUP_WATER_FILLED) && Engine.IsTouchEnabled(), 5));
        Assert.False(Has(INVENTORY_ITEM.CUP_EMPTY));
        Assert.Contains("INV#CUP_WATER", Game.Save(data, LEVEL.LEVEL_1));

        // Mo's door now: Mii knocks, Mo is missing; chapter 1 is completed and level 2 begins on the cliff.
        Game.RegisterScene(SCENE.CLIFF);
        Tap(door);
        Assert.False(Engine.IsTouchEnabled());
        Text super = GameObject.Find("Super Title/Text").GetComponent<Text>();
        Assert.True(Game.RunUntil(() => super.text == Language.T("D12_MISSING_MO_SUPER_3"), 60));
        Assert.True(Game.RunUntil(() => LevelManager.CurrentLevel == LEVEL.LEVEL_2, 60));
        Assert.True(Game.Achieved("CHAPTER_1_COMPLETED"));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));
        Assert.Null(Find<S12UDoorBehaviour>());
    }

    // The item chosen as its inventory button does, then the object tapped.
    static void Use(INVENTORY_ITEM item, Component target)
    {
        Engine.GetInventory().SelectItem(item);
        StandIn.RunFrames(1);
        Tap(target);
    }

    // A tap once the camera has turned to what it looks at.
    static void Tap(Component target)
    {
        Game.LookAtCaughtUp(5);
        Game.Tap(target);
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static bool Has(INVENTORY_ITEM item) => WELVEREX_Inventory.HasItem(item);
}
