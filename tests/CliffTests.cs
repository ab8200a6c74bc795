using System.Collections.Generic;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// S12 Cliff, chapter 2: level 2 begun on the cliff (CliffInit's chapter 2 intro puts Jo the bush back to sleep), the
// coffee poured over Jo wakes her (S12BushBehaviour with the cup's CoffeeCupSpillAnimation), corns before that are
// rejected and the empty cup after it gives touch back; the saw cuts a flute from the bamboo fence
// (S12BambooFenchBehaviour, S12SawBehaviour's oscillating saw).
public class CliffTests
{
    [Fact]
    public void CoffeeWakesJoWhoThenAsksForFood()
    {
        NewProcess.Run(typeof(CliffTests), nameof(WakeJo), Game.NewDataFolder());
    }

    [Fact]
    public void TheSawCutsAFluteFromTheBambooOnce()
    {
        NewProcess.Run(typeof(CliffTests), nameof(CutTheFlute), Game.NewDataFolder());
    }

    static readonly Vector3 CameraPlace = new Vector3(5f, 1.5f, 1f);
    static readonly Vector3 CameraLookAt = new Vector3(5f, 1f, 5f);

    // A first start played until the intro gives touch, then level 2 begun: the cliff loads and its chapter 2 intro
    // plays until it shows the chapter's narrative, which the player closes.
    static void BeginLevelTwo(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.CLIFF, Cliff);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_2);
        Assert.True(Game.RunUntil(() => Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CHAPTER_2_INTRO_DONE), 120));
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 3));
        Assert.Equal(Language.T("TITLE_CHAPTER_2"), GameObject.Find("Narrative Menu/Header").GetComponent<UnityEngine.UI.Text>().text);
        GameObject.Find("Narrative Menu/Close Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 2));
    }

    // The cliff with what CliffInit's chapter 2 intro and the tested chains use.
    static void Cliff(GameObject init)
    {
        CliffInit cliff = init.AddComponent<CliffInit>();
        S12BushBehaviour jo = Jo(cliff);
        cliff.joBehaviour = jo;
        cliff.dynamicDawnLight = Scenes.Make<Light>("Dawn Light");
        cliff.moonMeshRenderer = Scenes.Make<MeshRenderer>("Moon");
        cliff.windowMeshRenderer = Scenes.Make<MeshRenderer>("Window");
        cliff.airballoonSystem = Scenes.Make("airballoon_system");
        cliff.colliders = new Collider[0];
        cliff.cameraFOVLerpAnim = init.AddComponent<LerpAnimation>();
        cliff.cccInit = Ccc("Init", 1f);
        cliff.cccChapter2Intro = new[] { Ccc("Intro Arrival", 2f), Ccc("Intro Bush", 2f), Ccc("Intro Mii", 2f) };
        cliff.chapter2MiiInitLocation = Game.Place(new Vector3(5f, 0f, 4f), "Mii Init");
        cliff.pathChapter2Intro = Walk("Mii Intro Path", 0f, new Vector3(6f, 0f, 4f));
        LocationController bin = Scenes.Make<LocationController>(LOCATION.CLIFF_ELEVATOR_BIN.ToString());
        bin.playerInitTransform = Game.Place(new Vector3(5f, 0f, 5f));
        bin.cameraInitPosition = Game.Place(CameraPlace);
        bin.cameraInitLookAtPositio = Game.Place(CameraLookAt);
        S12ElevatorBasketBehaviour basket = Scenes.Make<S12ElevatorBasketBehaviour>("Elevator Basket");
        Scenes.Set(basket, "basketSystem", basket.gameObject, "elevatorDownAnimationClip", Game.Clip(basket, "elevator-down", 2f),
            "elevatorAudioSource", basket.gameObject.AddComponent<AudioSource>());
        Game.Clip(basket, "elevator-doors-open", 1f);
        Scenes.Set(cliff, "elevatorBasketBehaviour", basket, "elevatorParentPivot", basket.transform,
            "cccElevatorBinLocationUp", Ccc("Elevator Up", 1f), "pathElevatorBinLocation", Walk("Bin Path", 1f, new Vector3(3f, 0f, 6f)),
            "pathElevatorPoolLocation", Walk("Pool Path", 1f, new Vector3(7f, 0f, 3f)));
        Bamboo();
    }

    // Jo: a character motor asleep at her house, with the bush, eyes and sleep particles her behaviour plays, the
    // paths and cinematic of her awakening, and the cup of coffee poured over her (a level 2 resource of the cliff).
    static S12BushBehaviour Jo(CliffInit cliff)
    {
        GameObject jo = Game.Tappable("Jo", new Vector3(4f, 0f, 7f));
        CharacterMotor motor = jo.AddComponent<CharacterMotor>();
        GameObject pivot = Scenes.Make("Jo Pivot", jo.transform);
        Animation animation = pivot.AddComponent<Animation>();
        Scenes.Set(motor, "characterPivot", pivot, "baseIdleAnimation", Game.Clip(animation, "jo-idle", 0f),
            "secondaryIdleAnimation", new AnimationClip[0], "walkAnimation", Game.Clip(animation, "jo-walk", 1f));
        GameObject eyes = Scenes.Make("Jo Eyes", pivot.transform);
        SleepParticleFX sleep = Scenes.Make<SleepParticleFX>("Zzz", jo.transform);
        sleep.zPS = Scenes.Make<ParticleSystem>("Zzz Particles", sleep.transform);
        sleep.zPS.gameObject.AddComponent<MeshRenderer>();

        S12BushBehaviour bush = jo.AddComponent<S12BushBehaviour>();
        Scenes.Set(bush,
            "bush", pivot, "bushCharacterMotor", motor, "bushEyes", eyes, "sleepParicleFX", sleep,
            "sleepAnimation", Game.Clip(animation, "jo-sleep", 1f), "eyesAnimation", Game.Clip(eyes.AddComponent<Animation>(), "jo-eyes", 1f),
            "bushDialogueBallonPivot", Scenes.Make("Jo Dialog Pivot", jo.transform).transform,
            "houseLocaiton", Game.Place(jo.transform.position, "Jo House"), "treeLocaiton", Game.Place(new Vector3(7f, 0f, 8f), "Jo Tree"),
            "pathAwake", Walk("Jo Awake Path", 2f, new Vector3(5f, 0f, 6f)),
            "pathTree", Walk("Jo Tree Path", 1f, new Vector3(7f, 0f, 8f)),
            "cccAwake", Ccc("Jo Awake", 3f), "cliffInit", cliff,
            "bushAudioSource", jo.AddComponent<AudioSource>(), "treeAudioClip", new AudioClip(),
            "flute", Scenes.Make<MeshRenderer>("Jo Flute").transform);
        Game.Interactive(bush, INVENTORY_ITEM.CUP_EMPTY, INVENTORY_ITEM.CUP_COFFEE, INVENTORY_ITEM.CORNS);

        GameObject cup = Scenes.Make("coffee-cup-spill-cliff(Clone)");
        StandIn.SetField(cup.AddComponent<CoffeeCupSpillAnimation>(), "spillAnimationClip", Game.Clip(cup.AddComponent<Animation>(), "cup-spill", 1.5f));
        return bush;
    }

    // The bamboo fence with its flute, the saw beside it (it names itself for the fence to find) and the cut's cinematic.
    static void Bamboo()
    {
        GameObject fence = Game.Tappable("Bamboo Fence", new Vector3(3f, 0.5f, 4f));
        S12BambooFenchBehaviour bamboo = fence.AddComponent<S12BambooFenchBehaviour>();
        bamboo.flute = Scenes.Make<MeshRenderer>("Bamboo Flute", fence.transform).gameObject;
        bamboo.cccCutFlute = Ccc("Cut Flute", 4f);
        bamboo.takeFluteAudioClip = new AudioClip();
        Game.Interactive(bamboo, INVENTORY_ITEM.SAW);

        S12SawBehaviour saw = Scenes.Make<S12SawBehaviour>("Saw");
        saw.saw = Scenes.Make<MeshRenderer>("Saw Blade", saw.transform).gameObject;
        saw.saw.AddComponent<OscillateAnimation>();
        saw.sawAudioSource = saw.gameObject.AddComponent<AudioSource>();
        saw.sawCutFluteAnimationClip = Game.Clip(saw.gameObject.AddComponent<Animation>(), "saw-cut-flute", 3.5f);
        saw.pSytem = Scenes.Make<ParticleSystem>("Sawdust", saw.transform);
    }

    static void WakeJo(string data)
    {
        BeginLevelTwo(data);
        S12BushBehaviour jo = Object.FindObjectOfType<S12BushBehaviour>();
        Assert.Equal(jo.houseLocaiton.position, jo.transform.position);
        GameObject cup = GameObject.Find("coffee-cup-spill-cliff(Clone)");

        // Corns for a sleeping Jo are rejected and kept.
        Use(INVENTORY_ITEM.CORNS, jo);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 3));
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.CORNS));
        Assert.Equal(INVENTORY_ITEM.NULL, Engine.GetInventory().GetSelectedItem());

        // The coffee: the cup is emptied and spilled, Jo wakes, talks with Mii and goes to the tree.
        Use(INVENTORY_ITEM.CUP_COFFEE, jo);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => !cup.activeSelf, 10));
        List<string> shown = new List<string>();
        Assert.True(Game.RunUntil(() => Shown(shown) && Engine.IsTouchEnabled(), 120));
        string[] lines = { "D12_BUSH_1", "D12_BUSH_MI_1", "D12_BUSH_2", "D12_BUSH_MI_2", "D12_BUSH_3", "D12_BUSH_MI_3",
            "D12_BUSH_MI_5", "D12_BUSH_6", "D12_BUSH_7", "D12_BUSH_MI_8" };
        Assert.Equal(lines.Select(Language.T).Where((text, i) => i == 0 || text != Language.T(lines[i - 1])), shown);
        Assert.Equal(jo.treeLocaiton.position, jo.transform.position);

        string[] game = Game.Save(data, LEVEL.LEVEL_2);
        Assert.Contains("STATE#S12_BUSH_AWAKEN", game);
        Assert.Contains("INV#CUP_EMPTY", game);
        Assert.DoesNotContain("INV#CUP_COFFEE", game);
        Assert.Contains("COMPLETED_TASK#LEVEL2_WAKE_UP_JO", game);
        Assert.Contains("TASK#LEVEL2_TALK_TO_JO", game);
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "GameProgress" && (string)e.Value["progress"] == "Chapter02_02WakeJo");

        // The empty cup shown to Jo does nothing and gives touch back.
        Use(INVENTORY_ITEM.CUP_EMPTY, jo);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 1));
        Engine.GetInventory().ResetSelectedItem();

        // Awake and not fed, Jo asks for food.
        Game.Tap(jo);
        Assert.Contains(Game.Balloon().text, Enumerable.Range(1, 3).Select(i => Language.T("D12_BUSH_STARVING_" + i)));

        // Back on the cliff from the smokestack, Jo is awake at the tree.
        Game.RegisterScene(SCENE.SMOKESTACK);
        Engine.GetSceneManager().ChangeScene(SCENE.SMOKESTACK, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.SMOKESTACK) && Game.State == GameState.Play, 10));
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Engine.IsTouchEnabled(), 10));
        jo = Object.FindObjectOfType<S12BushBehaviour>();
        Assert.Equal(jo.treeLocaiton.position, jo.transform.position);

        // Up from the desert by the bin's elevator, Mii walks out on the bin's path.
        Game.RegisterScene(SCENE.DESERT);
        Engine.GetSceneManager().ChangeScene(SCENE.DESERT, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT) && Game.State == GameState.Play, 10));
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.CLIFF_ELEVATOR_BIN, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Engine.IsTouchEnabled(), 20));
        Vector3 binExit = GameObject.Find("Bin Path 0").transform.position;
        Assert.True(Game.RunUntil(() => Engine.GetCharacterMotor().transform.position == binExit, 5));
    }

    static void CutTheFlute(string data)
    {
        BeginLevelTwo(data);
        S12BambooFenchBehaviour bamboo = Object.FindObjectOfType<S12BambooFenchBehaviour>();
        GameObject blade = GameObject.Find("saw-cliff").GetComponent<S12SawBehaviour>().saw;
        Assert.False(blade.GetComponent<MeshRenderer>().enabled);
        Vector3 bladeAtRest = blade.transform.localPosition;

        // The saw shows and moves back and forth while it cuts, then goes; the flute is taken.
        Use(INVENTORY_ITEM.SAW, bamboo);
        Assert.True(Game.RunUntil(() => blade.GetComponent<MeshRenderer>().enabled, 3));
        StandIn.RunSeconds(0.5f);
        Assert.NotEqual(bladeAtRest, blade.transform.localPosition);
        Assert.True(Game.RunUntil(() => WELVEREX_Inventory.HasItem(INVENTORY_ITEM.FLUTE), 10));
        Assert.False(bamboo.flute.GetComponent<MeshRenderer>().enabled);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 5));
        Assert.True(blade == null);
        Assert.Contains("STATE#S12_FLUTE_TAKEN", Game.Save(data, LEVEL.LEVEL_2));
        Assert.True(Game.Achieved("FLUTE_FROM_REED"));

        // The flute given away (to Jo) and the saw used again: rejected, no second flute.
        Engine.GetInventory().RemoveItem(INVENTORY_ITEM.FLUTE);
        Use(INVENTORY_ITEM.SAW, bamboo);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 3));
        Assert.Equal(INVENTORY_ITEM.NULL, Engine.GetInventory().GetSelectedItem());
        StandIn.RunSeconds(5f);
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.FLUTE));
    }

    #region Scene content

    // A cinematic that holds the camera where the scene puts it for its duration.
    static CinematicCameraController Ccc(string name, float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>(name);
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(CameraPlace, name + " Camera"), lookAt = Game.Place(CameraLookAt, name + " Look At"), duration = duration
        };
        ccc.cameraLocations = new[] { shot, shot };
        return ccc;
    }

    static CharacterMotionController Walk(string name, float estimatedDuration, params Vector3[] locations)
    {
        CharacterMotionController path = Scenes.Make<CharacterMotionController>(name);
        path.estimatedDuration = estimatedDuration;
        path.characterLocation = locations.Select((position, i) => Game.Place(position, name + " " + i)).ToArray();
        return path;
    }

    #endregion

    #region Playing

    // The item put in the inventory and chosen as its item button does, then the object tapped.
    static void Use(INVENTORY_ITEM item, Component target)
    {
        Engine.GetInventory().AddItem(item);
        Engine.GetInventory().SelectItem(item);
        StandIn.RunFrames(1);
        Game.Tap(target);
    }

    // Adds the balloon's text when it shows a new one; always true (for RunUntil's condition).
    static bool Shown(List<string> shown)
    {
        TextMeshProUGUI text = Game.Balloon();
        if (text.gameObject.activeInHierarchy && (shown.Count == 0 || shown[shown.Count - 1] != text.text))
        {
            shown.Add(text.text);
        }
        return true;
    }

    #endregion
}
