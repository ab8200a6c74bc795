using System.Linq;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FLAG_STATE_ID;
using static INVENTORY_ITEM;

// S21 Village (level 4, intros done, the hamster at its pot): milk, cheese machine (CHEESE_MAKING), hamster caught, shown
// to Solm (CATH_HAMSTER) and put in the wheel, pulling the cable car (gears, rope and cable scrolling) to the valley;
// the snow mountain takes two quarters of milk, the ride back down, too little milk for the top.
public class VillageTests
{
    [Fact]
    public void TheMilkMakesCheeseThatLuresTheHamsterIntoTheWheelWhichPullsTheCableCarUp()
    {
        NewProcess.Run(typeof(VillageTests), nameof(FixTheCableCar), Game.NewDataFolder());
    }

    [Fact]
    public void TheSnowMountainTakesTwoQuartersOfMilkAndTheCableCarBringsMiiBack()
    {
        NewProcess.Run(typeof(VillageTests), nameof(RideToTheSnowAndBack), Game.NewDataFolder());
    }

    static void FixTheCableCar(string data)
    {
        EnterTheVillage(data, 0, S21_HAMSTER_INTRO_DONE);
        GameObjectsState flags = Engine.GetGameObjectsState();
        S21CableCarBehaviour cableCar = Find<S21CableCarBehaviour>();
        Transform milk = Find<S21MilkReservoirBehaviour>().scaleLerpAnimation.transform;

        // No milk yet: the lever starts the machine alone, which produces nothing.
        S21CheeseMachineBehaviour machine = Find<S21CheeseMachineBehaviour>();
        Ride(cableCar, 0);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 15));
        Assert.Same(machine.machineOnlyAudioClip, machine.machineAudioSource.clip);
        Assert.Equal(Language.T("D21_CABLE_CAR_NOT_WORKING"), Game.Balloon().text);

        // The jar's bottle filled at the cow and poured into the reservoir, which fills.
        Engine.GetInventory().AddItem(BOTTLE_EMPTY);
        Use(BOTTLE_EMPTY, Find<S21CowBehaviour>());
        Assert.True(Game.RunUntil(() => WELVEREX_Inventory.HasItem(BOTTLE_MILK) && Engine.IsTouchEnabled(), 10));
        Use(BOTTLE_MILK, Find<S21MilkReservoirBehaviour>());
        Game.Await(S21_MILK_VOLUME_4, 5);
        Assert.Equal(Vector3.one, milk.localScale);

        // The cable car without the hamster: its lever works the cheese machine, using a quarter of the milk.
        Ride(cableCar, 0);
        Game.Await(S21_CHEESE_MACHINE_USED, 20);
        Assert.True(Game.Achieved("CHEESE_MAKING"));
        Assert.True(flags.GetState(S21_MILK_VOLUME_3));
        Assert.Equal(0.75f, milk.localScale.y, 3);

        // The cheese left in the pot: the hamster eats it and is caught, then shown to Solm.
        Tap(Find<S21CheeseBehaviour>());
        Game.Await(S21_CHEESE_TAKEN, 5);
        Use(CHEESE, Find<S21HamsterPotHoleBehaviour>());
        Game.Await(S21_CHEESE_GIVEN_TO_HAMSTER, 10);
        Tap(Find<S21HamsterBehaviour>());
        Game.Await(S21_HAMSTER_TAKEN, 5);
        Use(HAMSTER, Find<S21CreatureBehaviour>());
        Game.Await(S21_HAMSTER_GIVEN_TO_SOLM, 90);
        Assert.True(Game.Achieved("CATH_HAMSTER"));

        // In the wheel, the hamster makes the cable car run: gears turn, the engine's rope and the cable scroll.
        S21WheelBehaviour wheel = Find<S21WheelBehaviour>();
        Use(HAMSTER, wheel);
        Assert.True(flags.GetState(S21_HAMSTER_IN_WHEEL));
        Ride(cableCar, 0);
        Assert.True(Game.RunUntil(() => cableCar.cableTextureScroll.scroll && wheel.engineRopeScroll.scroll, 15));
        StandIn.RunSeconds(1f);
        Assert.True(Offset(cableCar.cableTextureScroll) < -1f && Offset(wheel.engineRopeScroll) > 0.5f);
        Assert.All(wheel.autoRotateGears, gear => Assert.NotEqual(Quaternion.identity, gear.transform.rotation));
        Reach(SCENE.MOUNTAIN_VALLEY);
        string[] game = Game.Save(data, LEVEL.LEVEL_4);
        Assert.Contains("STATE#S21_CABLE_CAR_USED", game);
        Assert.Contains("COMPLETED_TASK#LEVEL3_FIX_CABLE_CAR", game);
    }

    static void RideToTheSnowAndBack(string data)
    {
        EnterTheVillage(data, 3, S21_HAMSTER_IN_WHEEL, S21_CHEESE_MACHINE_USED, S21_CABLE_CAR_USED,
            S26_SNOW_MOUNTAIN_VISITED);
        GameObjectsState flags = Engine.GetGameObjectsState();
        Game.RegisterScene(SCENE.SNOW_MOUNTAIN);

        // Up to the top (the panel's second button): three quarters of milk to one, the cable scrolling up.
        S21CableCarBehaviour cableCar = Find<S21CableCarBehaviour>();
        Ride(cableCar, 1);
        Assert.True(Game.RunUntil(() => cableCar.cableTextureScroll.scroll, 3));
        Assert.Equal(-1.5f, cableCar.cableTextureScroll.speedZ);
        Reach(SCENE.SNOW_MOUNTAIN);
        Assert.True(flags.GetState(S21_MILK_VOLUME_1));

        // Back down: the cable scrolls the other way during the ride, then stops; Mii is put on the ground.
        Engine.GetSceneManager().ChangeScene(SCENE.VILLAGE, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VILLAGE) && (cableCar = Find<S21CableCarBehaviour>()) != null
            && cableCar.cableTextureScroll.scroll, 10));
        Assert.Equal(1.5f, cableCar.cableTextureScroll.speedZ);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 15));
        Assert.False(cableCar.cableTextureScroll.scroll);
        Assert.Equal(cableCar.playerDefaultLocation.position, Engine.GetCharacterMotor().transform.position);

        // One quarter is not enough for the top: the cable car says so and stays.
        Ride(cableCar, 1);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 2));
        Assert.Equal("The cable car needs milk.", Game.Balloon().text);
        StandIn.RunSeconds(7f);
        Assert.True(Game.InScene(SCENE.VILLAGE) && flags.GetState(S21_MILK_VOLUME_1));
    }

    // A first start played until the intro gives touch, level 4 begun in the dump, then the village entered from it with
    // its chapter and valley intros done, the quarters of milk in the reservoir and the states given.
    static void EnterTheVillage(string data, int milk, params FLAG_STATE_ID[] states)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DUMP);
        Game.RegisterScene(SCENE.VILLAGE, Village);
        Game.RegisterScene(SCENE.MOUNTAIN_VALLEY);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_4);
        Reach(SCENE.DUMP);
        foreach (FLAG_STATE_ID state in states.Append(S21_CHAPTER_3_INTRO_DONE).Append(S21_VILLAGE_INTRO_DONE))
        {
            Engine.GetGameObjectsState().SetState(state);
        }
        S21MilkReservoirBehaviour.SetMilkFlagState(milk);
        Engine.GetSceneManager().ChangeScene(SCENE.VILLAGE, LOCATION.DEFAULT_LOCATION, true);
        Reach(SCENE.VILLAGE);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 5));
    }

    #region Scene content

    // The village's market and control room along a street before the camera; every cinematic one 4 s shot.
    static void Village(GameObject init)
    {
        VillageInit village = init.AddComponent<VillageInit>();
        CinematicCameraController ccc = village.cccVillageIntro = Scenes.Make<CinematicCameraController>("Shot");
        Transform shot = Game.Place(new Vector3(5f, 1.5f, 1f), "Shot Camera");
        ccc.cameraLocations = Enumerable.Repeat(new CinematicCameraController.CameraLocation
        {
            location = shot, lookAt = Game.Place(new Vector3(5f, 1f, 5f), "Look At"), duration = 4f
        }, 2).ToArray();
        village.introCamera = Scenes.Make<Camera>("Intro Camera");
        village.villageInCollider = Scenes.Make<BoxCollider>("Village In");
        village.villageOutCollider = Scenes.Make<BoxCollider>("Village Out");

        S21CreatureBehaviour solm = Game.Tappable<S21CreatureBehaviour>("Solm", new Vector3(2f, 1.5f, 6f), HAMSTER);
        solm.creatureDialogPivot = Scenes.Make("Solm Pivot", solm.transform).transform;

        S21HamsterPotHoleBehaviour pot = Game.Tappable<S21HamsterPotHoleBehaviour>("Pot Hole", new Vector3(7f, 0f, 6f), CHEESE);
        S21HamsterBehaviour hamster = Game.Tappable<S21HamsterBehaviour>("Hamster", new Vector3(8f, 0f, 6f));
        hamster.hamsterMeshRenderer = hamster.gameObject.AddComponent<SkinnedMeshRenderer>();
        hamster.eyesMeshRenderer = Scenes.Make<MeshRenderer>("Hamster Eyes", hamster.transform);
        hamster.cheeseMeshRenderer = pot.cheeseMeshRenderer = Scenes.Make<MeshRenderer>("Pot Cheese", pot.transform);
        hamster.animator = hamster.gameObject.AddComponent<Animator>();
        hamster.hamsterAudioLayer = hamster.gameObject.AddComponent<WELVEREX_AudioLayer>();
        hamster.eatAnimationClip = Game.Clip(hamster, "hamster-eat", 1f);
        hamster.marketPotLocation = hamster.cheeseLocation = Game.Place(hamster.transform.position, "Pot");
        hamster.wheelLocation = Game.Place(new Vector3(4f, 1.5f, 6f), "In Wheel");
        pot.cccFeedHamster = ccc;
        pot.hamsterBehaviour = hamster;

        S21CowBehaviour cow = Game.Tappable<S21CowBehaviour>("Cow", new Vector3(3f, 0f, 6f), BOTTLE_EMPTY);
        cow.gameObject.AddComponent<Animator>();
        cow.milkPS = Scenes.Make<ParticleSystem>("Milk Jet", cow.transform);
        cow.milkAudioSource = cow.gameObject.AddComponent<AudioSource>();

        S21MilkReservoirBehaviour reservoir = Game.Tappable<S21MilkReservoirBehaviour>("Reservoir", new Vector3(4f, 0f, 6f), BOTTLE_MILK);
        reservoir.scaleLerpAnimation = Scenes.Make<TransformLerpAnimation>("Milk", reservoir.transform);
        reservoir.scaleLerpAnimation.tranformType = TransformLerpAnimation.TRANSFORM_TYPE.SCALE;
        reservoir.fillAudioSource = reservoir.gameObject.AddComponent<AudioSource>();
        StandIn.SetClipLength(reservoir.fillAudioSource.clip = new AudioClip(), 1f);

        S21CheeseBehaviour cheese = Game.Tappable<S21CheeseBehaviour>("Cheese", new Vector3(6f, 0f, 6f));
        cheese.gameObject.AddComponent<MeshRenderer>();
        cheese.cheeseAnimationClip = Game.Clip(cheese, "cheese-out", 1f);

        S21WheelBehaviour wheel = Game.Tappable<S21WheelBehaviour>("Wheel", new Vector3(4f, 1.5f, 6f), HAMSTER);
        wheel.hamsterBehvaiour = hamster;
        wheel.autoRotateGears = new[] { Scenes.Make<AutoRotate>("Gear 1"), Scenes.Make<AutoRotate>("Gear 2") };
        wheel.engineRopeScroll = Scroll("Engine Rope");
        wheel.engineRopeScroll.speedZ = 1f;
        wheel.wheelAudioLayer = wheel.gameObject.AddComponent<WELVEREX_AudioLayer>();

        // The first ride waits 1 s (the shot less 3) and lasts 5 s (the clip less 1): the 4 s of the hamster's shot fit.
        S21CableCarBehaviour cableCar = village.cableCarBehaviour = Game.Tappable<S21CableCarBehaviour>("Cable Car", new Vector3(6f, 1.5f, 6f));
        cableCar.cccFromMountainValley = cableCar.cccToMountainValley = ccc;
        cableCar.cableCarAnimationClip = Game.Clip(cableCar, "cable-car-ride", 6f);
        cableCar.playerUpPosition = cableCar.playerDownPosition = Game.Place(new Vector3(6f, 3f, 7f), "Cable Car Cabin");
        cableCar.playerDefaultLocation = Game.Place(new Vector3(7f, 0f, 4f), "Cable Car Station");
        cableCar.cameraDefaultLocation = shot;
        cableCar.cableTextureScroll = Scroll("Cable");

        S21CheeseMachineBehaviour machine = Scenes.Make<S21CheeseMachineBehaviour>("Cheese Machine");
        ColliderEnableBehaviour colliders = Scenes.Make<ColliderEnableBehaviour>("Machine Colliders");
        colliders.enableColliders = colliders.disableColliders = new Collider[0];
        Scenes.Set(machine, "cheeseBehaviour", cheese, "milkReservoirBehaviour", reservoir, "wheelBehaviour", wheel,
            "cableCarBehaviour", cableCar, "cccControlRoomIn", ccc, "cccProduceCheese", ccc, "cccHamsterMovingCableCar", ccc,
            "smokePS", Scenes.Make<ParticleSystem>("Smoke"), "machineAudioSource", machine.gameObject.AddComponent<AudioSource>(),
            "machineOnlyAudioClip", new AudioClip(), "machineWithCheeseAudioClip", new AudioClip(),
            "colliderEnableBehaviour", colliders);
        Scenes.Set(cableCar, "leverAnimationBehaviour", Scenes.Make<PlayAnimationBehaviour>("Lever"), "cheeseMachineBehaviour", machine);
    }

    static TextureScroll Scroll(string name)
    {
        GameObject scrolled = Scenes.Make(name);
        scrolled.AddComponent<MeshRenderer>();
        return scrolled.AddComponent<TextureScroll>();
    }

    #endregion

    #region Playing

    // The item chosen as the inventory's item button does, then the object tapped.
    static void Use(INVENTORY_ITEM item, Component target)
    {
        Engine.GetInventory().SelectItem(item);
        StandIn.RunFrames(1);
        Tap(target);
    }

    // Once the camera has stopped turning (to a balloon's speaker).
    static void Tap(Component target)
    {
        Game.CameraStill(5);
        Game.Tap(target);
    }

    // The cable car tapped and one of its panel's destinations pressed.
    static void Ride(S21CableCarBehaviour cableCar, int button)
    {
        Tap(cableCar);
        Assert.True(Game.RunUntil(() => Game.State == GameState.MultipleActionsPanel, 1));
        ActionButton[] buttons = GameObject.Find("Multiple Actions/Buttons").GetComponentsInChildren<ActionButton>();
        buttons[button].GetComponent<Button>().onClick.Invoke();
    }

    static void Reach(SCENE scene)
    {
        Assert.True(Game.RunUntil(() => Game.InScene(scene) && Game.State == GameState.Play, 15));
    }

    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    static float Offset(TextureScroll scroll)
    {
        return scroll.GetComponent<Renderer>().material.mainTextureOffset.y;
    }

    #endregion
}
