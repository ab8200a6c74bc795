using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// S31/S32: level 3 begins at the desert relics (DesertRelicsInit); the relics give the task, the crowbar prises the
// stuck generator lid, crystals, cable and lever charge the capsule, the propeller is fitted and the capsule rides
// down the hill (CAPSULE_VEHICLE) into level 4. At level 6 it rides at once to the ruins (S32_Init_DesertRuins), where
// the tube is taken.
public class DesertRelicsTests
{
    [Fact]
    public void TheChargedCapsuleRidesDownTheHillIntoLevelFour() =>
        NewProcess.Run(typeof(DesertRelicsTests), nameof(RideTheCapsule), Game.NewDataFolder());

    [Fact]
    public void ChapterFourRidesTheCapsuleToTheRuinsWhereTheTubeIsTaken() =>
        NewProcess.Run(typeof(DesertRelicsTests), nameof(RideToTheRuins), Game.NewDataFolder());

    // A first start played until the intro gives touch, then the level begun.
    static void Begin(string data, LEVEL level)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DESERT_RELICS, Relics);
        Game.RegisterScene(SCENE.DESERT_RUINS, Ruins);
        Game.RegisterScene(SCENE.DUMP);
        Engine.GetTaskManager().GoToLevel(level);
    }

    static void RideTheCapsule(string data)
    {
        Begin(data, LEVEL.LEVEL_3);
        // The first arrival: Mii teleports in and says the intro's lines to the last.
        Wait(() => Game.InScene(SCENE.DESERT_RELICS) && Engine.IsTouchEnabled(), 60);
        Assert.Equal(Language.T("D31_INTRO_4"), Game.Balloon().text);
        Assert.Contains("STATE#S31_INTRO_SKELETON", Game.Save(data, LEVEL.LEVEL_3));

        Act(Find<S31RelicsBehaviour>());
        Assert.Equal(TASK.LEVEL2_5_CLIMB_DOWN_THE_HILL.ToString(), Engine.GetTaskManager().GetArrayListsItemToString(0));

        // The crowbar does not fit a lid not yet found stuck; once stuck, it is placed and prises the lid open.
        S31GeneratorTopBehaviour top = Find<S31GeneratorTopBehaviour>();
        Act(Find<S31CrowbarBehaviour>());
        Assert.True(Has(INVENTORY_ITEM.CROWBAR));
        Act(top, INVENTORY_ITEM.CROWBAR);
        Assert.Equal(Language.T("D31_GENERATOR_CRAWBAR_NOT_FIT"), Game.Balloon().text);
        Act(top);
        Assert.True(Game.Flag(FLAG_STATE_ID.S31_GENERATOR_TOP_STUCK));
        Act(top, INVENTORY_ITEM.CROWBAR);
        Assert.False(Has(INVENTORY_ITEM.CROWBAR));
        Act(Find<S31CrowbarPlacedBehaviour>().transform.GetChild(0));
        Assert.True(Game.Flag(FLAG_STATE_ID.S31_GENERATOR_TOP_OPENED));

        // The crystals into the generator; the cable plugged; the lever refuses while the lid is open, then charges.
        S31GeneratorInteriorBehaviour interior = Find<S31GeneratorInteriorBehaviour>();
        Tap(Find<S31CrystalsBehaviour>());
        Wait(() => Game.Flag(FLAG_STATE_ID.S31_CRYSTALS_TAKEN), 5);
        Act(interior, INVENTORY_ITEM.CRYSTALS);
        Assert.True(interior.crystalMeshRenderer.enabled);
        S31CableBehaviour cable = Find<S31CableBehaviour>();
        Act(cable);
        Act(Find<S31GeneratorLeverBehaviour>());
        Assert.Equal(Language.T("D31_LEVER_GENERATOR_TOP_IS_OPENED"), Game.Balloon().text);
        Act(top);
        Act(Find<S31GeneratorLeverBehaviour>());
        Assert.True(Game.Flag(FLAG_STATE_ID.S31_CAPSULE_CHARGED));
        Assert.False(interior.crystalMeshRenderer.enabled);

        // The propeller fitted; the capsule stays while plugged, then rides down the hill into level 4.
        Act(Find<S31PropellerBehaviour>());
        Act(Find<S31CapsulePropellerBaseBehaviour>(), INVENTORY_ITEM.PROPELLER);
        Assert.Contains("STATE#S31_PROPELLER_PLACED", Game.Save(data, LEVEL.LEVEL_3));
        S31CapsuleBehaviour capsule = Find<S31CapsuleBehaviour>();
        Tap(capsule);
        Assert.Equal(Language.T("D31_CAPSULE_CABLE_PLUGGED"), Game.Balloon().text);
        Act(cable);
        Tap(capsule);
        Wait(() => Engine.GetCharacterMotor().transform.position == capsule.capsuleLocation.position, 5);
        Wait(() => Game.Achieved("CAPSULE_VEHICLE"), 5);
        Text title = GameObject.Find("Super Title").GetComponentInChildren<Text>();
        Wait(() => title.text == Language.T("D31_SUPER_BACK_AGAIN"), 20);
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "ChapterCompleted" && (string)e.Value["chapter"] == "Relics");
        Wait(() => Game.InScene(SCENE.DUMP) && Game.State == GameState.Play, 20);
        Assert.Equal(LEVEL.LEVEL_4, LevelManager.CurrentLevel);
    }

    static void RideToTheRuins(string data)
    {
        Begin(data, LEVEL.LEVEL_6);
        // Mii teleports in beside the charged capsule fitted with its propeller, and it rides her to the ruins.
        Wait(() => Game.InScene(SCENE.DESERT_RUINS), 60);
        Assert.True(Game.Achieved("CAPSULE_VEHICLE"));
        Assert.True(Game.Flag(FLAG_STATE_ID.S31_PROPELLER_PLACED));
        Wait(() => Game.Flag(FLAG_STATE_ID.S00_CHAPTER_4_INTRO_DONE), 30);
        Assert.Contains("TASK#LEVEL6_GO_TO_TREE_OF_LIFE", Game.Save(data, LEVEL.LEVEL_6));
        Wait(() => GameObject.Find("Narrative Menu/Header").GetComponent<Text>().text == Language.T("D32_NARRATIVE_HEADER_LITE"), 3);
        GameObject.Find("Narrative Menu/Close Button").GetComponent<Button>().onClick.Invoke();
        Wait(() => Game.State == GameState.Play && Engine.IsTouchEnabled(), 3);

        Act(Find<S32TubeBehaviour>());
        Assert.True(Has(INVENTORY_ITEM.TUBE));
        Assert.Contains("STATE#S32_TUBE_TAKEN", Game.Save(data, LEVEL.LEVEL_6));
    }

    #region Scene content

    // The relics: the init with its intro camera and teleportation, and the things of the capsule's chain in two rows
    // (one blank clip, cinematic and audio source for all).
    static void Relics(GameObject init)
    {
        AnimationClip clip = Game.Clip(null, "blank", 1f);
        CinematicCameraController ccc = Ccc(2f);
        AudioSource audio = init.AddComponent<AudioSource>();
        DesertRelicsInit relics = init.AddComponent<DesertRelicsInit>();
        relics.cccInit = ccc;
        Camera camera = relics.introCamera = Scenes.Make<Camera>("Intro Camera");
        relics.introCameraAnimationClip = clip;
        TeleportationFX fx = relics.teleportationFX = init.AddComponent<TeleportationFX>();
        fx.teleportationRays = Scenes.Make<MeshRenderer>("Rays").gameObject;
        fx.teleportationAnimationClip = clip;
        fx.teleportationAudioSource = audio;

        S31RelicsBehaviour relic = Thing<S31RelicsBehaviour>(1f, 0f);
        relic.cccRelics = relic.cccRailcart = ccc;
        relic.colliderToEnable = relic.colliderToDisable = new Collider[0];
        Thing<S31CrowbarBehaviour>(4f, 0f);
        S31CrowbarPlacedBehaviour placed = Scenes.Make<S31CrowbarPlacedBehaviour>("Crowbar Placed");
        Tappable(Scenes.Make("Crowbar In Lid", placed.transform), placed, 5.5f, 0f);
        placed.placeCrowbarAnimationClip = placed.unstuckGeneratorAnimationClip = clip;
        placed.generator = placed.gameObject;
        S31GeneratorTopBehaviour top = Thing<S31GeneratorTopBehaviour>(2.5f, 0f, INVENTORY_ITEM.CROWBAR);
        top.topOpenAnimationClip = top.topStuckAnimationClip = clip;
        top.crowbarPlacedBehaviour = placed;
        top.generatorAudioSource = placed.generatorAudioSource = audio;
        Thing<S31CrystalsBehaviour>(7f, 0f);
        S31GeneratorInteriorBehaviour interior = Thing<S31GeneratorInteriorBehaviour>(1f, 2f, INVENTORY_ITEM.CRYSTALS);
        interior.crystalMeshRenderer = Scenes.Make<MeshRenderer>("Crystal", interior.transform);
        S31CableBehaviour cable = Thing<S31CableBehaviour>(2.5f, 2f);
        cable.unpluggeAnimationClip = clip;
        cable.cable = cable.gameObject;
        S31GeneratorLeverBehaviour lever = Thing<S31GeneratorLeverBehaviour>(4f, 2f);
        lever.crystal = interior.crystalMeshRenderer.gameObject;
        lever.leverAnimationClip = clip;
        lever.capsuleMeter = relics.capsuleMeterBehaviour = init.AddComponent<S31CapsuleMeter>();
        lever.capsuleMeter.chargeAnimationClip = clip;
        lever.cccCharge = lever.cccGenerator = ccc;
        lever.leverAudioSource = lever.generatorAudioSource = audio;
        Thing<S31PropellerBehaviour>(5.5f, 2f);
        S31CapsuleBehaviour capsule = relics.capsuleBehaviour = Thing<S31CapsuleBehaviour>(8.5f, 2f);
        capsule.capsuleLocation = Game.Place(new Vector3(8.5f, 2f, 12f));
        capsule.introCamera = camera;
        capsule.cameraOutroAnimationClip = capsule.capsuleClimbDownTheHillAnimationClip = clip;
        capsule.capsulePropellerBase = relics.capsulePropellerBaseBehaviour = PropellerBase(clip);
    }

    // The ruins: the init with its cinematic and the path from the capsule, the capsule, and the tube.
    static void Ruins(GameObject init)
    {
        S32_Init_DesertRuins ruins = init.AddComponent<S32_Init_DesertRuins>();
        ruins.cccChapter4Intro = Ccc(2f);
        CharacterMotionController path = ruins.pathFromCapsule = Scenes.Make<CharacterMotionController>("From Capsule");
        path.estimatedDuration = 1f;
        path.characterLocation = new[] { Game.Place(new Vector3(4f, 0f, 6f)) };
        S32CapsuleBehaviour capsule = ruins.capsuleBehaviour = Thing<S32CapsuleBehaviour>(8.5f, 2f);
        capsule.capsuleLocation = Game.Place(new Vector3(8.5f, 2f, 12f));
        capsule.capsuleIntroAnimationClip = Game.Clip(null, "blank", 2f);
        capsule.propellerBehaviour = PropellerBase(capsule.capsuleIntroAnimationClip);
        Thing<S32TubeBehaviour>(2.5f, 0f);
    }

    static S31CapsulePropellerBaseBehaviour PropellerBase(AnimationClip clip)
    {
        S31CapsulePropellerBaseBehaviour propellerBase = Thing<S31CapsulePropellerBaseBehaviour>(7f, 2f, INVENTORY_ITEM.PROPELLER);
        propellerBase.propeller = Scenes.Make<MeshRenderer>("Propeller", propellerBase.transform).gameObject;
        propellerBase.addPropellerAnimationClip = clip;
        propellerBase.smoke = Scenes.Make<ParticleSystem>("Smoke", propellerBase.transform);
        return propellerBase;
    }

    static T Thing<T>(float x, float y, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        GameObject thing = Scenes.Make(typeof(T).Name);
        Tappable(thing, thing.AddComponent<T>(), x, y, items);
        return thing.GetComponent<T>();
    }

    // A tap target in front of the player's camera: collider, mesh and the InteractiveObject leading to the behaviour.
    static void Tappable(GameObject thing, InteractiveObjectBehaviour behaviour, float x, float y, params INVENTORY_ITEM[] items)
    {
        thing.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        thing.transform.position = new Vector3(x, y + 0.5f, 9f);
        thing.AddComponent<BoxCollider>();
        thing.AddComponent<MeshRenderer>();
        Scenes.Set(thing.GetComponent<InteractiveObject>() ?? thing.AddComponent<InteractiveObject>(),
            "behaviour", new[] { behaviour }, "itemInteraction", items, "tags", new List<string>());
    }

    // A cinematic that holds the camera where the player's camera stands, for its duration.
    static CinematicCameraController Ccc(float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("Cinematic");
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(new Vector3(5f, 1.5f, 1f)), lookAt = Game.Place(new Vector3(5f, 1f, 5f)), duration = duration
        };
        ccc.cameraLocations = new[] { shot, shot };
        ccc.duration = duration;
        return ccc;
    }

    #endregion

    #region Playing

    // The object tapped (with the item chosen, if any, as the inventory's item button does) until touch is back.
    static void Act(Component target, INVENTORY_ITEM item = INVENTORY_ITEM.NULL)
    {
        if (item != INVENTORY_ITEM.NULL)
        {
            Engine.GetInventory().SelectItem(item);
            StandIn.RunFrames(1);
        }
        Tap(target);
        Wait(() => Engine.IsTouchEnabled(), 30);
    }

    // A tap once the camera has turned where a balloon sent it.
    static void Tap(Component target)
    {
        Game.LookAtCaughtUp(5);
        Game.Tap(target);
    }

    static void Wait(System.Func<bool> condition, float seconds) => Assert.True(Game.RunUntil(condition, seconds));

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static bool Has(INVENTORY_ITEM item) => WELVEREX_Inventory.HasItem(item);

    #endregion
}
