using System.Collections.Generic;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// S42/S43/S45: the boat lands at the tree of life (CALL_BIRDY), the liquid on the roots makes the leaf blossom, the
// leaf flies Mii to the tunnel where its glows, each tapped in time, lead to level 7 (a missed one: back to the tree);
// the credits roll and end on the message panel.
public class TreeOfLifeArrivalTests
{
    // true: from the boat's landing, every glow tapped; false: the leaf already there, the first glow missed.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheLeafFliesThroughTheTunnelToLevelSevenWhenEveryGlowIsTapped(bool tapTheGlows)
    {
        NewProcess.Run(typeof(TreeOfLifeArrivalTests), nameof(ToTheTunnel), Game.NewDataFolder(), tapTheGlows);
    }

    [Fact]
    public void TheCreditsRollInOrderAndEndOnTheMessagePanel()
    {
        NewProcess.Run(typeof(TreeOfLifeArrivalTests), nameof(RollTheCredits), Game.NewDataFolder());
    }

    // A camera path that holds, for the duration, where the scene's location puts the camera (Game.RegisterScene).
    static CinematicCameraController Still(float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("CCC");
        ccc.cameraLocations = new[] { 0f, duration }.Select(d => new CinematicCameraController.CameraLocation
        {
            location = Game.Place(new Vector3(5f, 1.5f, 1f), "At", ccc.transform),
            lookAt = Game.Place(new Vector3(5f, 1f, 5f), "Look", ccc.transform), duration = d
        }).ToArray();
        return ccc;
    }

    static CharacterMotionController Walk(Vector3 to)
    {
        CharacterMotionController path = Scenes.Make<CharacterMotionController>("Path");
        path.characterLocation = new[] { Game.Place(to, "To", path.transform) };
        return path;
    }

    // The tree of life in view of the location's camera: the boat's landing, the roots and the leaf.
    static void TreeOfLife(GameObject _init)
    {
        S42_Init_TreeOfLife init = _init.AddComponent<S42_Init_TreeOfLife>();
        init.rainEmitter = Scenes.Make<ParticleEmitter>("Rain");
        init.rainAudioLoop = Scenes.Make<AudioSource>("Rain Loop").gameObject.AddComponent<WELVEREX_AudioLoop>();
        S42FlyingBoatBehaviour boat = init.flyingBoatBehaviour = Scenes.Make<S42FlyingBoatBehaviour>("Flying Boat");
        boat.gameObject.AddComponent<TransformLerpAnimation>();
        boat.propellerAutoRotate = Scenes.Make<AutoRotate>("Propeller", boat.transform);
        boat.miiLocation = Scenes.Make("Mii Seat", boat.transform).transform;
        boat.treeDestination = Game.Place(new Vector3(7f, 0f, 3f), "Boat At Tree");
        boat.finalDestination = Game.Place(new Vector3(0f, 30f, 100f), "Boat Away");
        init.cccIntroLanding = init.cccIntroStopRain = init.cccDefault = Still(2f);
        init.pathExitBoat = Walk(new Vector3(6f, 0f, 3f));
        init.pathFromCave = Walk(new Vector3(4f, 0f, 3f));
        init.moonDynamicLight = Scenes.Make<Light>("Moon");
        init.cloudsFadeMeshFX = Scenes.Make<FadeMeshFX>("Clouds");

        S42LeafBehaviour leaf = Game.Tappable<S42LeafBehaviour>("Leaf", new Vector3(6f, 2f, 5f));
        leaf.cccLeafFlight = init.cccDefault;
        leaf.pathToCave = Walk(new Vector3(0f, 0f, 8f));
        leaf.animator = leaf.gameObject.AddComponent<Animator>();
        leaf.leafSkinMeshRenderer = leaf.gameObject.AddComponent<SkinnedMeshRenderer>();
        leaf.leafPivot = Scenes.Make("Leaf Pivot", leaf.transform).transform;
        leaf.leafPivot.gameObject.AddComponent<TransformLerpAnimation>().tranformType = TransformLerpAnimation.TRANSFORM_TYPE.SCALE;
        leaf.leafAutoRotate = leaf.leafPivot.gameObject.AddComponent<AutoRotate>();
        leaf.leadSystemAnimationPivot = Scenes.Make("Leaf System", leaf.transform);
        StandIn.SetClipLength(leaf.leafFlightAnimationClip = new AnimationClip { name = "leaf-flight" }, 8f);
        leaf.leadSystemAnimationPivot.AddComponent<Animation>().AddClip(leaf.leafFlightAnimationClip, "leaf-flight");
        leaf.leafCollider = leaf.GetComponent<Collider>();
        leaf.leafLoopAudioClip = new AudioClip();
        leaf.leafBlossomAudioSource = leaf.gameObject.AddComponent<AudioSource>();

        S42RootsBehaviour roots = Game.Tappable<S42RootsBehaviour>("Roots", new Vector3(4f, 0.5f, 5f), INVENTORY_ITEM.STONE_CUP_EMPTY, INVENTORY_ITEM.STONE_CUP_LIQUID);
        roots.leafBehaviour = leaf;
        roots.cccLeadBlossom = roots.cccDefault = init.cccDefault;
        roots.pourBowlAudioSource = roots.gameObject.AddComponent<AudioSource>();
    }

    // The tunnel in leaf mode: the leaf root flies through three places; its glow, the tap target, is watched by the
    // leaf camera that follows the root.
    static void Tunnel(GameObject _init)
    {
        S43_Init_PlaceOfBirthTunnel init = _init.AddComponent<S43_Init_PlaceOfBirthTunnel>();
        S43LeafAnimatorBehaviour flight = init.leafAnimatorBehaviour = Scenes.Make<S43LeafAnimatorBehaviour>("Leaf Root");
        flight.gameObject.AddComponent<TransformLerpAnimation>();
        flight.tunnelLocations = new[] { 10f, 20f, 30f }.Select(z => Game.Place(new Vector3(0f, 0f, z), "Tunnel")).ToArray();
        flight.leafAnimator = flight.gameObject.AddComponent<Animator>();
        flight.leafOutroAudioClip = new AudioClip();

        S43LeafBehaviour glow = flight.leafBehaviour = Scenes.Make<S43LeafBehaviour>("Leaf Glow", flight.transform);
        (glow.minNextActionDuration, glow.maxNextActionDuration) = (0.5f, 1f);
        glow.glowFadeFx = glow.gameObject.AddComponent<FadeMeshFX>();
        glow.glowFadeFx.thisCollider = glow.gameObject.AddComponent<BoxCollider>();
        glow.transformLerpFX = glow.gameObject.AddComponent<TransformLerpAnimation>();
        glow.leafAudioSource = glow.gameObject.AddComponent<AudioSource>();

        init.leafCamera = Scenes.Make<Camera>("Leaf Camera");
        glow.cameraSmoothFollow = init.leafCamera.gameObject.AddComponent<SmoothFollow>();
        Scenes.Set(glow.cameraSmoothFollow, "target", Game.Place(new Vector3(0f, 1f, -4f), "Leaf Camera Place", flight.transform));
        glow.cameraLookAt = init.leafCamera.gameObject.AddComponent<CameraLookAt>();
        glow.cameraLookAt.lookAtPivot = glow.transform;
    }

    // The item chosen as the inventory's item button does, then the target tapped.
    static void Use(INVENTORY_ITEM item, Component target)
    {
        Engine.GetInventory().AddItem(item);
        Engine.GetInventory().SelectItem(item);
        Tap(target);
    }

    // A tap once the camera has settled (a balloon turns it toward the speaker).
    static void Tap(Component target)
    {
        Transform camera = Engine.GetActiveCamera().transform;
        Vector3 seen = Vector3.zero;
        Assert.True(Game.RunUntil(() => seen == (seen = camera.position + camera.forward), 10));
        Game.Tap(target);
    }

    // A tap on the glow while it can be seen (Unity's mouse event on its collider): whether it was tapped.
    static int Touch(S43LeafBehaviour glow)
    {
        Camera camera = Engine.GetActiveCamera();
        if (glow == null || !Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(glow.transform.position)), out RaycastHit on, 100f)
            || on.collider.gameObject != glow.gameObject)
        {
            return 0;
        }
        StandIn.Tap(camera.WorldToScreenPoint(glow.transform.position));
        StandIn.RunFrames(2);
        return 1;
    }

    static string Balloon()
    {
        TextMeshProUGUI text = Game.Balloon();
        return text.gameObject.activeInHierarchy ? text.text : null;
    }

    static void ToTheTunnel(string data, bool tapTheGlows)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 60));
        Game.RegisterScene(SCENE.DESERT_RELICS);
        Game.RegisterScene(SCENE.TREE_OF_LIFE, TreeOfLife);
        Game.RegisterScene(SCENE.PLACE_OF_BIRTH_TUNNEL, Tunnel);
        Game.RegisterScene(SCENE.PLACE_OF_BIRTH);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_6);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT_RELICS) && Game.State == GameState.Play, 10));
        GameObjectsState flags = Engine.GetGameObjectsState();
        Transform mii = Engine.GetCharacterMotor().transform;
        if (!tapTheGlows)
        {
            flags.SetState(FLAG_STATE_ID.S42_FLYING_BOAT_INTRO_DONE);
            flags.SetState(FLAG_STATE_ID.S42_LEAF_BLOSSMED);
        }
        // As the desert's flying boat goes there.
        Engine.GetSceneManager().ChangeScene(SCENE.TREE_OF_LIFE, LOCATION.DEFAULT_LOCATION, false);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE) && Engine.IsTouchEnabled(), 60));
        S42LeafBehaviour leaf = Object.FindObjectOfType<S42LeafBehaviour>();
        if (tapTheGlows)
        {
            // The landing: Mii rode the boat to the tree and stepped off; the boat is gone; CALL_BIRDY is earned.
            Assert.True(Vector3.Distance(mii.position, new Vector3(6f, 0f, 3f)) < 0.01f);
            Assert.Null(Object.FindObjectOfType<S42FlyingBoatBehaviour>());
            Assert.True(Game.Achieved("CALL_BIRDY"));
            Assert.Contains("COMPLETED_TASK#LEVEL6_GO_TO_TREE_OF_LIFE", Game.Save(data, LEVEL.LEVEL_6));

            // The empty bowl does nothing; the liquid empties it and the leaf blossoms.
            S42RootsBehaviour roots = Object.FindObjectOfType<S42RootsBehaviour>();
            Use(INVENTORY_ITEM.STONE_CUP_EMPTY, roots);
            Assert.Equal(Language.T("D42_EMPTY_BOWL"), Balloon());
            Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 3));
            Assert.False(leaf.leafCollider.enabled);
            Use(INVENTORY_ITEM.STONE_CUP_LIQUID, roots);
            Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S42_LEAF_BLOSSMED) && Engine.IsTouchEnabled(), 10));
            Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.STONE_CUP_LIQUID));
        }
        Assert.Equal(Vector3.one, leaf.leafPivot.localScale);

        // The leaf turns and flies; Mii goes to the cave and the tunnel loads in leaf mode, seen by the leaf camera.
        Quaternion turn = leaf.leafPivot.rotation;
        Tap(leaf);
        Assert.True(leaf.leadSystemAnimationPivot.GetComponent<Animation>().IsPlaying("leaf-flight"));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.PLACE_OF_BIRTH_TUNNEL), 12));
        Assert.NotEqual(turn, leaf.leafPivot.rotation);
        Assert.True(flags.GetState(FLAG_STATE_ID.S43_LEAF_MODE));
        Assert.Contains("STATE#S43_LEAF_MODE_ONE_HINT", Game.Save(data, LEVEL.LEVEL_6));
        S43LeafBehaviour glow = Object.FindObjectOfType<S43LeafBehaviour>();
        Assert.True(Game.RunUntil(() => Engine.GetActiveCamera() == glow.cameraLookAt.GetComponent<Camera>(), 5));

        if (tapTheGlows)
        {
            // Each glow touched while it shows: at the tunnel's end level 7 begins at the place of birth.
            int taps = 0;
            Assert.True(Game.RunUntil(() => (taps += Touch(glow)) < 0 || Game.InScene(SCENE.PLACE_OF_BIRTH), 20));
            Assert.True(taps >= 3);
            Assert.Equal(LEVEL.LEVEL_7, LevelManager.CurrentLevel);
            return;
        }

        // The first glow missed: the leaf is lost, Mii walks back out of the cave at the tree; still level 6.
        Assert.True(Game.RunUntil(() => Balloon() == Language.T("D43_LOST_LEAF"), 5));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE) && Engine.IsTouchEnabled(), 20));
        Assert.True(Vector3.Distance(mii.position, new Vector3(4f, 0f, 3f)) < 0.01f);
        Assert.False(flags.GetState(FLAG_STATE_ID.S43_LEAF_MODE));
        Assert.True(Object.FindObjectOfType<S42LeafBehaviour>().leafCollider.enabled);
        Assert.Equal(LEVEL.LEVEL_6, LevelManager.CurrentLevel);
    }

    static void RollTheCredits(string data)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 60));
        S45_Init_CreditsScene init = null;
        Game.RegisterScene(SCENE.CREDITS_SCENE, _init =>
        {
            init = _init.AddComponent<S45_Init_CreditsScene>();
            init.flyingBoatTransformLerpAnimation = Scenes.Make<TransformLerpAnimation>("Flying Boat");
            init.miiInitLocation = Scenes.Make("Mii Seat", init.flyingBoatTransformLerpAnimation.transform).transform;
            Transform[] at = Enumerable.Range(0, 6).Select(i => Game.Place(new Vector3(0f, 10f, 20f * i))).ToArray();
            (init.initLocation, init.firstLocation, init.secondLocation, init.lastLocation) = (at[0], at[1], at[2], at[3]);
            init.desertTransformLerpAnimation = Scenes.Make<TransformLerpAnimation>("Desert");
            (init.desertInitLocation, init.desertTargetLocation) = (at[4], at[5]);
            init.creditsFadeMeshFX = Enumerable.Range(0, 8).Select(i => Scenes.Make<FadeMeshFX>("Credit " + i)).ToArray();
            foreach (FadeMeshFX credit in init.creditsFadeMeshFX)
            {
                credit.thisMeshRenderer = credit.gameObject.AddComponent<MeshRenderer>();
            }
            init.creditsMusic = new AudioClip();
            init.activeCamera = Scenes.Make<Camera>("Credits Camera");
            init.guiPanel = Scenes.Make<WELVEREX_MessagePanelUI>("Message Panel");
        });

        // As the place of birth's outro goes there: chapter 4's analytics, the credits camera.
        Engine.GetSceneManager().ChangeScene(SCENE.CREDITS_SCENE, LOCATION.DEFAULT_LOCATION, false);
        Assert.True(Game.RunUntil(() => init != null && Engine.GetActiveCamera() == init.activeCamera, 10));
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "ChapterCompleted" && (string)e.Value["chapter"] == "Chapter04");

        // THE END, then each credit in turn (design and additional story together), none left showing.
        List<int> shown = new List<int>();
        Assert.True(Game.RunUntil(() =>
        {
            shown.AddRange(Enumerable.Range(0, 8).Where(i => init.creditsFadeMeshFX[i].thisMeshRenderer.enabled && !shown.Contains(i)));
            return init.guiPanel.IsOpen();
        }, 120));
        Assert.Equal(Enumerable.Range(0, 8), shown);
        Assert.DoesNotContain(init.creditsFadeMeshFX, fade => fade.thisMeshRenderer.enabled);

        // The end: the panel open on the GUI camera, touch given; the boat takes Mii on to its last place.
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 1));
        Assert.Same(Engine.GetGUICamera(), Engine.GetActiveCamera());
        Assert.True(Game.RunUntil(() => Engine.GetCharacterMotor().transform.position == init.lastLocation.position, 5));
    }
}
