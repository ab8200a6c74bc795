using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using TMPro;
using UnityEngine;
using Xunit;
using AnalyticsService = UnityEngine.Analytics.Analytics;

// S22: in the beach's cave, each stalagmite tapped lets a drop fall that makes a bubble in the water; bubbles pushed
// into the main one merge with it, and at the second merge the main bubble carries the cave fish out to the sea: the
// constellation appears, the task is completed, the achievement earned and the game saved. The red fabric on the
// menhir draws the bull's attack, whose clip's event lets the stone fall.
public class BeachTests
{
    [Fact]
    public void TwoBubblesMergedIntoTheMainOneCarryTheCaveFishOut()
    {
        NewProcess.Run(typeof(BeachTests), nameof(SolveTheBubblePuzzle), Game.NewDataFolder());
    }

    [Fact]
    public void TheMainBubbleBurstingAtTheSurfaceUndoesItsMerges()
    {
        NewProcess.Run(typeof(BeachTests), nameof(BurstTheMainBubble), Game.NewDataFolder());
    }

    [Fact]
    public void TheRedFabricOnTheMenhirDrawsTheBullWhoseAttackLetsTheStoneFall()
    {
        NewProcess.Run(typeof(BeachTests), nameof(DropTheStone), Game.NewDataFolder());
    }

    static void SolveTheBubblePuzzle(string data)
    {
        Cave cave = EnterTheBeach(data, 3f);
        // BeachInit hides the cave's water and, the puzzle not done, the constellation.
        Assert.False(cave.Water.enabled);
        Assert.False(cave.Constellation.enabled);
        Assert.Equal(0f, cave.Constellation.material.GetColor("_Color").a);
        Assert.True(Game.RunUntil(() => Game.Playable(), 5));

        // Into the cave: its water shows, and the fish shows itself after a while; tapped, it gives the task.
        Game.Tap(cave.Entrance);
        Assert.True(cave.Water.enabled);
        Assert.True(Game.RunUntil(() => cave.FishPivot.GetComponent<Animator>().GetBool("ShowTrigger"), 6));
        StandIn.RunSeconds(1f);
        Game.Tap(cave.Fish);
        TaskManager tasks = Engine.GetTaskManager();
        Assert.Equal("LEVEL3_HELP_CAVE_FISH", tasks.GetArrayListsItemToString(tasks.GetArrayListSize() - 1));
        DialogBalloon balloon = Object.FindObjectOfType<DialogBalloon>();
        Assert.True(Game.RunUntil(() => balloon.GetComponentInChildren<TextMeshProUGUI>().text == "A fish in the cave.", 2));
        // The balloon (which a tap would close) hides by itself.
        Assert.True(Game.RunUntil(() => !balloon.colliders[2].enabled, 10));

        // The main stalagmite: its drop falls to the water and the main bubble appears where it lies; the fish jumps.
        Vector3 dropStart = cave.Drops[0].transform.position;
        Game.Tap(cave.Stalagmites[0]);
        Assert.True(Game.RunUntil(() => cave.Drops[0].enabled, 1));
        StandIn.RunFrames(2);
        float fallen = cave.Drops[0].transform.position.y;
        Assert.True(fallen < dropStart.y && fallen > cave.Bubbles[0].transform.position.y);
        Assert.True(Game.RunUntil(() => cave.Bubbles[0].GetComponent<MeshRenderer>().enabled, 1));
        Assert.False(cave.Drops[0].enabled);
        Assert.Equal(dropStart, cave.Drops[0].transform.position);
        Assert.True(cave.Fish.GetComponent<Animator>().GetBool("JumpTrigger"));
        ShowBubble(cave, 1);
        ShowBubble(cave, 2);

        // Bubble 1 pushed into the main bubble merges with it: it vanishes and the main bubble grows to twice its size.
        Game.Tap(cave.Bubbles[1]);
        Assert.True(Game.RunUntil(() => !cave.Bubbles[1].GetComponent<MeshRenderer>().enabled, 2));
        Assert.True(cave.Bubbles[1].transform.position.x < BUBBLE_X[1]);
        Assert.True(Game.RunUntil(() => Mathf.Approximately(cave.Bubbles[0].transform.localScale.x, 2f), 1));
        Assert.True(Engine.IsTouchEnabled());

        // The second merge: the main bubble travels to the sea with the fish, which dives there; the constellation fades in.
        Game.Tap(cave.Bubbles[2]);
        Assert.True(Game.RunUntil(() => !Engine.IsTouchEnabled(), 2));
        Assert.False(cave.Bubbles[0].GetComponent<Collider>().enabled);
        Assert.False(cave.Fish.GetComponent<Collider>().enabled);
        GameObjectsState flags = Engine.GetGameObjectsState();
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE), 30));
        Vector3 travel = cave.Travel.transform.position;
        Assert.Equal(travel, cave.Bubbles[0].transform.position);
        Assert.False(cave.Bubbles[0].GetComponent<MeshRenderer>().enabled);
        Assert.Equal(travel + new Vector3(0f, -4f, 0f), cave.FishPivot.position);
        Assert.False(cave.FishPivot.gameObject.activeSelf);
        Assert.True(cave.SeaFish.GetComponent<Animator>().GetBool("ShowTrigger"));
        Assert.True(cave.Constellation.enabled);
        Assert.Equal(1f, cave.Constellation.material.GetColor("_Color").a);
        Assert.True(cave.ObservatoryPath.enabled);
        Assert.False(cave.Water.enabled);

        Assert.Contains("LEVEL3_HELP_CAVE_FISH", Enumerable.Range(0, tasks.GetCompletedArrayListSize()).Select(tasks.GetCompletedArrayListsItemToString));
        Assert.Equal("true", Game.Achievement(data, ACHIEVEMENT_ID.BUBBLE_PUZZLE).Element("completed").Value);
        Assert.Contains(AnalyticsService.Sent, e => e.Key == "GameProgress" && (string)e.Value["progress"] == "Chapter03_CompanionshipConstellation");
        string[] save = Game.Save(data, LEVEL.LEVEL_4);
        Assert.Contains("SCENE#BEACH", save);
        Assert.Contains("STATE#S22_BUBBLE_PUZZLE_DONE", save);
        Assert.Contains("COMPLETED_TASK#LEVEL3_HELP_CAVE_FISH", save);
        Assert.True(Game.RunUntil(() => Game.Playable(), 2));

        // The puzzle done, the stalagmites drop no more.
        Game.Tap(cave.Stalagmites[0]);
        StandIn.RunSeconds(0.5f);
        Assert.False(cave.Drops[0].enabled);
        Assert.False(cave.Bubbles[0].isEnabled);
    }

    static void BurstTheMainBubble(string data)
    {
        Cave cave = EnterTheBeach(data, 1f);
        Assert.True(Game.RunUntil(() => Game.Playable(), 5));
        ShowBubble(cave, 0);
        ShowBubble(cave, 1);
        Game.Tap(cave.Bubbles[1]);
        Assert.True(Game.RunUntil(() => !cave.Bubbles[1].GetComponent<MeshRenderer>().enabled, 2));

        // Risen to the surface, the main bubble bursts, and the fish shows itself.
        Animator fishPivot = cave.FishPivot.GetComponent<Animator>();
        fishPivot.ResetTrigger("ShowTrigger");
        Assert.True(Game.RunUntil(() => !cave.Bubbles[0].GetComponent<MeshRenderer>().enabled, 12));
        Assert.True(fishPivot.GetBool("ShowTrigger"));

        // A new main bubble needs two merges again: one is not enough to start the travel, the second is.
        ShowBubble(cave, 0);
        Assert.Equal(Vector3.one, cave.Bubbles[0].transform.localScale);
        ShowBubble(cave, 2);
        Game.Tap(cave.Bubbles[2]);
        Assert.True(Game.RunUntil(() => !cave.Bubbles[2].GetComponent<MeshRenderer>().enabled, 2));
        StandIn.RunSeconds(0.5f);
        Assert.True(Engine.IsTouchEnabled());
        Assert.True(cave.Bubbles[0].GetComponent<Collider>().enabled);
        ShowBubble(cave, 1);
        Game.Tap(cave.Bubbles[1]);
        Assert.True(Game.RunUntil(() => !Engine.IsTouchEnabled(), 2));
        Assert.False(cave.Bubbles[0].GetComponent<Collider>().enabled);
    }

    static void DropTheStone(string data)
    {
        EnterTheBeach(data, 1f);
        Assert.True(Game.RunUntil(() => Game.Playable(), 5));
        S22MenirBehaviour menhir = Object.FindObjectOfType<S22MenirBehaviour>();
        Engine.GetInventory().AddItem(INVENTORY_ITEM.RED_FABRIC);
        Engine.GetInventory().SelectItem(INVENTORY_ITEM.RED_FABRIC);
        StandIn.RunFrames(1);
        Game.Tap(menhir);
        Assert.False(Engine.IsTouchEnabled());

        // The fabric falls, the bull looks at it and attacks; its attack clip's event lets the stone fall.
        Assert.True(Game.RunUntil(() => menhir.bullBehaviour.bullAnimation.IsPlaying("bull-attack"), 20));
        Assert.False(Game.Flag(FLAG_STATE_ID.S22_STONE_FALLEN));
        Assert.True(Game.RunUntil(() => menhir.GetComponent<Animation>().IsPlaying("stone-fall"), 2));
        Game.Await(FLAG_STATE_ID.S22_STONE_FALLEN, 15);
        Assert.False(menhir.fabricObject.activeSelf);
        Assert.Equal(menhir.bullBehaviour.defaultPosition.position, menhir.bullBehaviour.transform.position);
        Assert.Equal("true", Game.Achievement(data, ACHIEVEMENT_ID.BEACH_STONE_PUZZLE).Element("completed").Value);
        Assert.Contains("STATE#S22_STONE_FALLEN", Game.Save(data, LEVEL.LEVEL_4));
    }

    #region The beach's cave

    // The main bubble and two others, left and right of it, in the water below their stalagmites.
    static readonly float[] BUBBLE_X = { 0f, 1.6f, -2f };
    // The player camera's place for the whole visit: every cinematic here starts and ends there.
    static readonly Vector3 VIEW = new Vector3(0f, 1f, -5f);

    class Cave
    {
        public Collider Entrance;
        public Collider Fish;
        public Transform FishPivot;
        public S22YellowFishBehaviour SeaFish;
        public Collider[] Stalagmites = new Collider[3];
        public MeshRenderer[] Drops = new MeshRenderer[3];
        public S22BubbleBehaviour[] Bubbles = new S22BubbleBehaviour[3];
        public S22BubbleTravelBehaviour Travel;
        public MeshRenderer Water;
        public MeshRenderer Constellation;
        public Collider ObservatoryPath;
    }

    // A first start's intro, then the beach (chapter 3, level 4) reached as a scene change; the cave as built.
    static Cave EnterTheBeach(string data, float splashHeight)
    {
        Game.PlayTheIntro(data);
        Cave cave = new Cave();
        Game.RegisterScene(SCENE.BEACH, init => Build(cave, init, splashHeight));
        LevelManager.CurrentLevel = LEVEL.LEVEL_4;
        Engine.GetSceneManager().ChangeScene(SCENE.BEACH, LOCATION.DEFAULT_LOCATION, false);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.BEACH) && Game.State == GameState.Cinematic, 10));
        return cave;
    }

    static void Build(Cave cave, GameObject init, float splashHeight)
    {
        cave.Water = Scenes.Make<MeshRenderer>("Cave Water");
        cave.Water.gameObject.AddComponent<WaterOptimisation>();
        cave.Constellation = Scenes.Make<MeshRenderer>("Constellation");
        cave.Constellation.sharedMaterial = new Material();
        FadeMeshFX constellationFade = cave.Constellation.gameObject.AddComponent<FadeMeshFX>();
        constellationFade.thisMeshRenderer = cave.Constellation;
        BeachInit beach = init.AddComponent<BeachInit>();
        beach.cccInit = Cinematic("CCC - Init", 1f);
        beach.cccInit.usingLastLocationAtEnd = true;
        beach.constellationFadeFX = constellationFade;
        beach.caveWaterOptimisation = cave.Water.GetComponent<WaterOptimisation>();

        // The cave fish on its pivot (which its travel moves), the sea's fish, the sea area where fish show.
        cave.FishPivot = Scenes.Make<Animator>("Fish Pivot").transform;
        cave.FishPivot.position = new Vector3(2.5f, -1f, 0f);
        S22YellowFishBehaviour fish = Fish("Cave Fish", cave.FishPivot, "CAVE");
        cave.Fish = fish.GetComponent<Collider>();
        cave.SeaFish = Fish("Sea Fish", null, "SEA");
        cave.SeaFish.transform.position = new Vector3(0f, -1f, 8f);
        BoxCollider seaArea = Scenes.Make<BoxCollider>("Fish Active Area");
        seaArea.enabled = false;
        S22FishActiveAreaBehaviour fishArea = seaArea.gameObject.AddComponent<S22FishActiveAreaBehaviour>();
        fishArea.yellowFishBehaviour = new S22YellowFishBehaviour[0];
        fishArea.caveFishBehaviour = fish;

        S22CaveBehaviour entrance = Tappable("Cave Entrance", new Vector3(-2.5f, 2.5f, 1f)).AddComponent<S22CaveBehaviour>();
        entrance.enterCave = true;
        entrance.fishBehaviour = fish;
        entrance.caveWaterOptimisation = beach.caveWaterOptimisation;
        Interactive(entrance, "CAVE_ENTRANCE");
        cave.Entrance = entrance.GetComponent<Collider>();

        Transform mergePoint = Scenes.Make("Bubble Merge Point").transform;
        mergePoint.position = new Vector3(0f, 0.5f, 0f);
        Transform splash = Scenes.Make("Bubble Splash Height").transform;
        splash.position = new Vector3(0f, splashHeight, 0f);
        for (int i = 0; i < 3; i++)
        {
            GameObject bubbleObject = Tappable("Bubble " + i, new Vector3(BUBBLE_X[i], 0f, 0f), true);
            bubbleObject.AddComponent<MeshRenderer>();
            S22BubbleBehaviour bubble = bubbleObject.AddComponent<S22BubbleBehaviour>();
            bubble.customSpeed = 6f;
            bubble.bubbleMergePoint = mergePoint;
            bubble.bubbleSplashHeight = splash;
            bubble.splashPS = Scenes.Make<ParticleSystem>("Splash", bubble.transform);
            bubble.splashAudioSource = bubbleObject.AddComponent<AudioSource>();
            bubble.fishBehaviour = fish;
            Interactive(bubble, i == 0 ? "main" : "bubble");
            cave.Bubbles[i] = bubble;

            GameObject dropObject = Scenes.Make("Drop " + i);
            dropObject.transform.position = new Vector3(BUBBLE_X[i], 2f, 0f);
            cave.Drops[i] = dropObject.AddComponent<MeshRenderer>();
            S22DropBehaviour drop = dropObject.AddComponent<S22DropBehaviour>();
            drop.bubbleBehaviour = bubble;
            drop.dripAudioSource = dropObject.AddComponent<AudioSource>();

            S22StalagmiteBehaviour stalagmite = Tappable("Stalagmite " + i, new Vector3(BUBBLE_X[i], 2.6f, 0f)).AddComponent<S22StalagmiteBehaviour>();
            stalagmite.dropBehaviour = drop;
            stalagmite.bubbleBehaviour = bubble;
            Interactive(stalagmite, "STALAGMITE");
            cave.Stalagmites[i] = stalagmite.GetComponent<Collider>();
        }

        // The main bubble's way out: its travel animation, the cameras, and what shows at its end.
        GameObject travelObject = Scenes.Make("Bubble Travel");
        travelObject.transform.position = new Vector3(0f, 2f, 3f);
        AnimationClip travelClip = Game.Clip(travelObject.transform, "bubble-travel", 2f);
        cave.ObservatoryPath = Scenes.Make<BoxCollider>("Observatory Path");
        cave.ObservatoryPath.enabled = false;
        ColliderEnableBehaviour colliderEnable = cave.ObservatoryPath.gameObject.AddComponent<ColliderEnableBehaviour>();
        colliderEnable.enableColliders = new Collider[] { cave.ObservatoryPath };
        colliderEnable.disableColliders = new Collider[0];
        S22BubbleTravelBehaviour travel = travelObject.AddComponent<S22BubbleTravelBehaviour>();
        travel.cccTravel = Cinematic("CCC - Travel", 4f);
        travel.cccConstellation = Cinematic("CCC - Constellation", 5f);
        travel.travelAnimationClip = travelClip;
        travel.bubbleBehaviour = cave.Bubbles[0];
        travel.fishPivot = cave.FishPivot;
        travel.caveFishBehaviour = fish;
        travel.seaFishBehaviour = cave.SeaFish;
        travel.colliderEnableBehaviour = colliderEnable;
        travel.constellationFadeFX = constellationFade;
        travel.fishActiveAreaBehaviour = fishArea;
        travel.constellationAudioClip = new AudioClip();
        travel.caveWaterOptimisation = beach.caveWaterOptimisation;
        cave.Bubbles[0].bubbleTravelBehaviour = travel;
        cave.Travel = travel;

        Scenes.Make<TriggerContacts>("Physics Triggers");

        // The menhir with its stone and the fabric, and the bull: the scene's attack clip holds the stone's event.
        S22MenirBehaviour menhir = Game.Tappable<S22MenirBehaviour>("Menhir", new Vector3(3.5f, 1.5f, 2f), INVENTORY_ITEM.RED_FABRIC);
        GameObject fabric = Scenes.Make("Red Fabric", menhir.transform);
        Scenes.Set(menhir, "stoneFallAnimationClip", Game.Clip(menhir, "stone-fall", 1f), "fabricObject", fabric,
            "fabricFallAnimationClip", Game.Clip(fabric.transform, "fabric-fall", 1f), "cccStonePuzzle_1", Cinematic("CCC - Stone 1", 3f),
            "cccStonePuzzle_2", Cinematic("CCC - Stone 2", 3f), "waterSplashPS", Scenes.Make<ParticleSystem>("Water Splash"),
            "stoneFallAudioSource", menhir.gameObject.AddComponent<AudioSource>());
        S22BullBehaviour bull = menhir.bullBehaviour = Scenes.Make<S22BullBehaviour>("Bull");
        bull.bullAnimation = bull.gameObject.AddComponent<Animation>();
        bull.attackAnimationClip = Game.Clip(bull, "bull-attack", 2f);
        bull.attackAnimationClip.AddEvent(new AnimationEvent { time = 1.5f, functionName = "StoneFall" });
        Scenes.Set(bull, "idleAnimaitonClip", Game.Clip(bull, "bull-idle", 2f), "eatAnimationClip", Game.Clip(bull, "bull-eat", 2f),
            "lookAtMiiAnimationClip", Game.Clip(bull, "bull-look", 2f), "defaultPosition", Game.Place(new Vector3(6f, 0f, 6f)),
            "attackPosition", Game.Place(new Vector3(4f, 0f, 3f)), "playerDefaultPosition", Game.Place(new Vector3(0f, 0f, -2f)),
            "playerAttackPosition", Game.Place(new Vector3(1f, 0f, -2f)), "menirBehaviour", menhir);
    }

    // A camera path from the view to the view, in the given time.
    static CinematicCameraController Cinematic(string name, float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>(name);
        Transform lookAt = Scenes.Make("Look At", ccc.transform).transform;
        lookAt.position = VIEW + Vector3.forward * 5f;
        ccc.cameraLocations = new CinematicCameraController.CameraLocation[2];
        for (int i = 0; i < 2; i++)
        {
            Transform location = Scenes.Make("Location " + i, ccc.transform).transform;
            location.position = VIEW;
            ccc.cameraLocations[i] = new CinematicCameraController.CameraLocation { location = location, lookAt = lookAt, duration = duration * i };
        }
        return ccc;
    }

    static S22YellowFishBehaviour Fish(string name, Transform pivot, string tag)
    {
        GameObject fishObject = Scenes.Make(name, pivot);
        fishObject.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        fishObject.AddComponent<BoxCollider>();
        S22YellowFishBehaviour fish = fishObject.AddComponent<S22YellowFishBehaviour>();
        fish.fishAnimator = fishObject.AddComponent<Animator>();
        fish.pivotAnimator = pivot != null ? pivot.GetComponent<Animator>() : fish.fishAnimator;
        fish.fishAudioSource = fishObject.AddComponent<AudioSource>();
        Interactive(fish, tag);
        return fish;
    }

    static GameObject Tappable(string name, Vector3 position, bool sphere = false)
    {
        GameObject tappable = Scenes.Make(name);
        tappable.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        tappable.transform.position = position;
        if (sphere)
        {
            tappable.AddComponent<SphereCollider>();
        }
        else
        {
            tappable.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        }
        return tappable;
    }

    static void Interactive(InteractiveObjectBehaviour behaviour, string tag)
    {
        Scenes.Set(behaviour.gameObject.AddComponent<InteractiveObject>(), "behaviour", new[] { behaviour },
            "itemInteraction", new INVENTORY_ITEM[0], "tags", new List<string> { tag });
    }

    #endregion

    // The stalagmite above the bubble tapped, until its drop has made the bubble.
    static void ShowBubble(Cave cave, int index)
    {
        Game.Tap(cave.Stalagmites[index]);
        Assert.True(Game.RunUntil(() => cave.Bubbles[index].GetComponent<MeshRenderer>().enabled, 1));
    }

    // The trigger events of the physics engine, which the stand-in does not simulate: when two enabled sphere colliders
    // come to overlap, each one's scripts get OnTriggerEnter with the other, as Unity sends it to both (the bubbles'
    // colliders are triggers).
    class TriggerContacts : MonoBehaviour
    {
        private readonly HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        void FixedUpdate()
        {
            SphereCollider[] spheres = FindObjectsOfType<SphereCollider>().OrderBy(s => s.GetInstanceID()).ToArray();
            for (int i = 0; i < spheres.Length; i++)
            {
                for (int j = i + 1; j < spheres.Length; j++)
                {
                    (SphereCollider, SphereCollider) pair = (spheres[i], spheres[j]);
                    if (!Overlap(spheres[i], spheres[j]))
                    {
                        touching.Remove(pair);
                    }
                    else if (touching.Add(pair))
                    {
                        Enter(spheres[i], spheres[j]);
                        Enter(spheres[j], spheres[i]);
                    }
                }
            }
        }

        static bool Overlap(SphereCollider a, SphereCollider b)
        {
            return a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
                && Vector3.Distance(a.transform.position, b.transform.position) < Radius(a) + Radius(b);
        }

        static float Radius(SphereCollider sphere)
        {
            Vector3 scale = sphere.transform.lossyScale;
            return sphere.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (MonoBehaviour script in self.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(script, new object[] { other });
                }
            }
        }
    }
}
