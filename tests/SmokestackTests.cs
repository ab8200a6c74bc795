using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// S13 Smokestack, entered in level 1 (the empty cup left on the rack): the coffee machine makes coffee from water,
// seeds and the cup; the engine stopped on arrival restarts from its main button once its last light is on.
public class SmokestackTests
{
    [Fact]
    public void TheCoffeeMachineMakesCoffeeFromWaterSeedsAndTheCupOnItsRack()
    {
        NewProcess.Run(typeof(SmokestackTests), nameof(MakeCoffee), Game.NewDataFolder());
    }

    [Fact]
    public void TheEngineStoppedOnArrivalRestartsOnlyWhenItsLastLightIsOn()
    {
        NewProcess.Run(typeof(SmokestackTests), nameof(RestartTheEngine), Game.NewDataFolder());
    }

    static void MakeCoffee(string data)
    {
        GameObjectsState flags = Enter(data);
        MeshRenderer cup = Find<MeshRenderer>("Cup"), water = Find<MeshRenderer>("coffee-machine-water");
        Assert.True(cup.enabled && !water.enabled);

        // Without water and seeds the lever is blocked; the cup taken from the rack is empty.
        Game.Tap("Coffee Lever");
        StandIn.RunSeconds(1f);
        Game.Tap("Cup");
        Assert.True(Game.RunUntil(() => Has(INVENTORY_ITEM.CUP_EMPTY) && Engine.IsTouchEnabled(), 5));
        Assert.False(cup.enabled || flags.GetState(FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY));

        // Filled (at the cliff's pond) and poured into the machine: the water shows, the cup comes back empty.
        Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CUP_EMPTY);
        Use(INVENTORY_ITEM.CUP_WATER, "Water Supply");
        Assert.True(Has(INVENTORY_ITEM.CUP_EMPTY) && !Has(INVENTORY_ITEM.CUP_WATER));
        Assert.True(flags.GetState(FLAG_STATE_ID.S13_WATER_SUPPLY) && water.enabled);

        // One bean is rejected and kept; the seeds fill the supply.
        Use(INVENTORY_ITEM.COFFEE_SEED, "Coffee Supply");
        Assert.True(Game.RunUntil(() => Engine.GetInventory().GetSelectedItem() == INVENTORY_ITEM.NULL, 3));
        Assert.Equal(Language.T("D13_MACHINE_COFFEE_SUPPLY_2"), Game.Balloon().text);
        Assert.True(Has(INVENTORY_ITEM.COFFEE_SEED) && !flags.GetState(FLAG_STATE_ID.S13_COFFEE_SUPPLY));
        GameObject seeds = GameObject.Find("coffee-seeds(Clone)");
        Use(INVENTORY_ITEM.COFFEE_SEEDS, "Coffee Supply");
        Assert.True(flags.GetState(FLAG_STATE_ID.S13_COFFEE_SUPPLY) && !Has(INVENTORY_ITEM.COFFEE_SEEDS));
        Assert.All(seeds.GetComponentsInChildren<MeshRenderer>(), seed => Assert.True(seed.enabled));
        Assert.False(flags.GetState(FLAG_STATE_ID.S13_COFFEE_DONE));

        // The cup back on the rack, the lever makes the coffee: water and seeds used, the cup full.
        Use(INVENTORY_ITEM.CUP_EMPTY, "Cup Rack");
        Assert.True(cup.enabled && flags.GetState(FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY));
        Game.Tap("Coffee Lever");
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S13_COFFEE_DONE) && Engine.IsTouchEnabled(), 10));
        Assert.True(Find<MeshRenderer>("coffee-liquid").enabled && seeds == null);
        Assert.False(flags.GetState(FLAG_STATE_ID.S13_WATER_SUPPLY) || flags.GetState(FLAG_STATE_ID.S13_COFFEE_SUPPLY));
        Assert.True(Game.Achieved("MAKE_COFFEE"));
        Assert.Contains("STATE#S13_COFFEE_DONE", Game.Save(data, LevelManager.CurrentLevel));

        // Taken, the cup holds the coffee.
        Game.Tap("Cup");
        Assert.True(Game.RunUntil(() => Has(INVENTORY_ITEM.CUP_COFFEE) && Engine.IsTouchEnabled(), 5));
        Assert.True(flags.GetState(FLAG_STATE_ID.S13_COFFEE_CUP_TAKEN_COFFEE));
    }

    static void RestartTheEngine(string data)
    {
        // After the cliff's talk with Birdy the engine stops on arrival: levers down, lights off, a task given.
        GameObjectsState flags = Enter(data, FLAG_STATE_ID.S12_CONVERSATION_BIRDY, FLAG_STATE_ID.S13_ENGINE_TO_BE_STOPED);
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S13_ENGINE_STOPED) && Engine.IsTouchEnabled(), 20));
        Assert.All(Enumerable.Range(0, 6), i => Assert.True(flags.GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_1 + i)));
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(flags.GetState(FLAG_STATE_ID.S13_LEVER_1_DOWN + i)));
        Assert.Contains("TASK#LEVEL2_FIX_ENERGY", Game.Save(data, LevelManager.CurrentLevel));

        // The main button does not start it while the last light is off, nor while the engine door is open.
        Game.Tap("Engine Button");
        StandIn.RunSeconds(1f);
        Assert.True(flags.GetState(FLAG_STATE_ID.S13_ENGINE_STOPED));
        flags.UnsetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_6);
        flags.SetState(FLAG_STATE_ID.S13_ENGINE_DOOR_OPENED);
        Game.Tap("Engine Button");
        StandIn.RunSeconds(1f);
        Assert.Equal(Language.T("D13_ENGINE_DOOR_IS_OPENED"), Game.Balloon().text);
        Assert.True(flags.GetState(FLAG_STATE_ID.S13_ENGINE_STOPED));

        // Door closed, last light on (as the third lever leaves it): the main button restarts it.
        flags.UnsetState(FLAG_STATE_ID.S13_ENGINE_DOOR_OPENED);
        Game.Tap("Engine Button");
        Assert.True(Game.RunUntil(() => !flags.GetState(FLAG_STATE_ID.S13_ENGINE_STOPED) && Engine.IsTouchEnabled(), 10));
        Assert.True(Game.Achieved("RECOVER_ENERGY"));
        Assert.Contains("COMPLETED_TASK#LEVEL2_FIX_ENERGY", Game.Save(data, LevelManager.CurrentLevel));
        Game.Tap("Engine Button");
        Assert.Equal(Language.T("D13_ENGINE_IS_WORKING"), Game.Balloon().text);
    }

    // A first start played to the intro, level 1 begun (its room blank), the smokestack entered with the flags given.
    static GameObjectsState Enter(string data, params FLAG_STATE_ID[] flags)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM);
        Game.RegisterScene(SCENE.SMOKESTACK, Smokestack);
        Engine.GetTaskManager().NextLevel();
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.State == GameState.Play, 15));
        foreach (FLAG_STATE_ID flag in flags)
        {
            Engine.GetGameObjectsState().SetState(flag);
        }
        Engine.GetSceneManager().ChangeScene(SCENE.SMOKESTACK, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.SMOKESTACK), 10));
        Assert.True(Game.RunUntil(() => Game.Playable(), 20));
        return Engine.GetGameObjectsState();
    }

    #region Scene content

    static int s_Slot;

    static void Smokestack(GameObject init)
    {
        s_Slot = 0;
        // One shot from the location's camera place for all cinematics; the arrival's walk a step before it.
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("Shot");
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(new Vector3(5f, 1.5f, 1f), "Camera", ccc.transform),
            lookAt = Game.Place(new Vector3(5f, 1f, 5f), "Look At", ccc.transform), duration = 1f
        };
        ccc.cameraLocations = new[] { shot, shot };
        SmokestackInit smokestack = init.AddComponent<SmokestackInit>();
        smokestack.cccInit = smokestack.cccDefaultInit = ccc;
        smokestack.pathInit = Scenes.Make<CharacterMotionController>("Walk");
        smokestack.pathInit.characterLocation = new[] { Game.Place(new Vector3(5f, 0f, 4f), "Step", ccc.transform) };
        smokestack.colliderToDisable = smokestack.colliderToEnable = new Collider[0];

        // The engine with its six lights, three levers and main button.
        S13EngineBehaviour engine = smokestack.engineBehaviour = Scenes.Make<S13EngineBehaviour>("Engine");
        engine.lightBehaviour = new S13EngineLightBehaviour[6];
        engine.leverBehaviour = new S13EngineLeverBehaviour[3];
        for (int i = 0; i < 6; i++)
        {
            engine.lightBehaviour[i] = Scenes.Make<Animation>("Light").gameObject.AddComponent<S13EngineLightBehaviour>();
            engine.lightBehaviour[i]._light = (S13EngineLightBehaviour.ENGINE_LIGHT)i;
        }
        for (int i = 0; i < 3; i++)
        {
            S13EngineLeverBehaviour lever = engine.leverBehaviour[i] = Scenes.Make<S13EngineLeverBehaviour>("Lever");
            lever.lever = (S13EngineLeverBehaviour.ENGINE_LEVER)i;
            lever.leverPivot = Scenes.Make<Animation>("Pivot", lever.transform).gameObject;
            lever.lightBehaviour = engine.lightBehaviour[3 + i];
            lever.leverAudioSource = Audio(lever);
        }
        engine.flameParticleEmmiter = engine.gameObject.AddComponent<ParticleEmitter>();
        engine.smokeParticleSystem = Scenes.Make<ParticleSystem>("Smoke");
        engine.engineAudioLoop = Scenes.Make<WELVEREX_AudioLayer>("Engine Loop");
        engine.cccEngineStart = ccc;
        engine.engineStartStopAudioSource = Audio(engine);
        engine.colliderToDisable = engine.colliderToEnable = new Collider[0];
        S13EngineButtonBehaviour button = Tappable<S13EngineButtonBehaviour>("Engine Button");
        button.engineBehaviour = engine;
        button.buttonAudioSource = Audio(button);
        button.gameObject.AddComponent<Animation>();

        // The coffee machine: the cup on its rack, the water and seeds supplies, the lever and what it finds by name.
        GameObject water = Scenes.Make<MeshRenderer>("coffee-machine-water", Scenes.Make("Coffee Machine").transform).gameObject;
        water.AddComponent<S13WaterSupplyInitBehaviour>().gameObject.AddComponent<Animation>();
        GameObject seeds = Scenes.Make<S13CoffeeSeedsBehaviour>("coffee-seeds(Clone)").gameObject;
        Scenes.Make<MeshRenderer>("Seed", seeds.transform).enabled = false;
        S13CupBehaviour cup = Tappable<S13CupBehaviour>("Cup");
        cup.cup = cup.gameObject.AddComponent<MeshRenderer>().gameObject;
        cup.liquid = Scenes.Make<MeshRenderer>("coffee-liquid").gameObject;
        cup.liquid.AddComponent<Animation>();
        cup.takeCupAudioClip = new AudioClip();
        S13CoffeeCupRackBehaviour rack = Tappable<S13CoffeeCupRackBehaviour>("Cup Rack", INVENTORY_ITEM.CUP_EMPTY);
        rack.cup = cup.gameObject;
        rack.coffeeCupAudioSource = Audio(rack);
        S13WaterSupplyBehaviour supply = Tappable<S13WaterSupplyBehaviour>("Water Supply", INVENTORY_ITEM.CUP_WATER);
        supply.water = water;
        supply.waterSupplyAudioSource = Audio(supply);
        S13CoffeeSupplyBehaviour beans = Tappable<S13CoffeeSupplyBehaviour>("Coffee Supply", INVENTORY_ITEM.COFFEE_SEED, INVENTORY_ITEM.COFFEE_SEEDS);
        beans.coffeSupplyAudioSource = Audio(beans);

        S13CoffeeLeverBehaviour pour = Tappable<S13CoffeeLeverBehaviour>("Coffee Lever");
        pour.gameObject.AddComponent<Animation>();
        pour.coffeeSpill = new[] { Scenes.Make<Animation>("Spill 0").gameObject, Scenes.Make<Animation>("Spill 1").gameObject };
        pour.coffeeSpillAnimationClip = new AnimationClip { name = "coffee-spill" };
        pour.leverAudioSource = pour.coffeeMachineAudioSource = pour.coffeeCupAudioSource = Audio(pour);
        pour.coffeeMachinePS = Scenes.Make<ParticleSystem>("Coffee Steam");
    }

    // The behaviour on an object of the interactive layer, in the next place of a grid before the camera.
    static T Tappable<T>(string name, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        return Game.Tappable<T>(name, new Vector3(3f + 1.5f * (s_Slot % 3), 1.5f * (s_Slot++ / 3), 5f), items);
    }

    static AudioSource Audio(Component owner)
    {
        return owner.gameObject.AddComponent<AudioSource>();
    }

    #endregion

    #region Playing

    static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static bool Has(INVENTORY_ITEM item)
    {
        return WELVEREX_Inventory.HasItem(item);
    }

    // The item put in the inventory and chosen as its item button does, then the object tapped.
    static void Use(INVENTORY_ITEM item, string target)
    {
        Engine.GetInventory().AddItem(item);
        Engine.GetInventory().SelectItem(item);
        StandIn.RunFrames(1);
        Game.Tap(target);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 5));
    }

    #endregion
}
