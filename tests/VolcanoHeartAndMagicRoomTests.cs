using System;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// S23 Volcano heart (level 4): the crystals tapped in their growing sequence slow the heart and freeze it → VOLCANO_CAVE;
// a wrong crystal starts again. S24 Magic room, entered by the village's S21 doors: the L/R controllers turn the blocks
// (states saved), the bridge rises at 321, at 222 bridge 2 and the tree are reached, the leaf taken; doors → VILLAGE/FOREST.
public class VolcanoHeartAndMagicRoomTests
{
    [Fact]
    public void TheCrystalSequenceFreezesTheHeartAndLeadsToTheCave()
    {
        NewProcess.Run(typeof(VolcanoHeartAndMagicRoomTests), nameof(FreezeTheHeart), Game.NewDataFolder());
    }

    [Fact]
    public void AWrongCrystalStartsTheSequenceAgain()
    {
        NewProcess.Run(typeof(VolcanoHeartAndMagicRoomTests), nameof(WrongCrystal), Game.NewDataFolder());
    }

    [Fact]
    public void TheControllersRaiseTheBridgeAndOpenTheWaysToTheTreeAndTheForest()
    {
        NewProcess.Run(typeof(VolcanoHeartAndMagicRoomTests), nameof(MagicRoom), Game.NewDataFolder());
    }

    // A first start, then level 4 (chapter 3) begun in the dump, then the scene reached.
    static void BeginIn(string data, SCENE scene, Action<GameObject> content)
    {
        folder = data;
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DUMP);
        Game.RegisterScene(scene, content);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_4);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DUMP) && Engine.IsTouchEnabled(), 20));
        Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(scene) && Engine.IsTouchEnabled(), 20));
    }

    static string folder;

    static string[] Saved() => Game.Save(folder, LEVEL.LEVEL_4);

    #region S23 Volcano heart

    static void VolcanoHeart(GameObject init)
    {
        Fill(init.AddComponent<VolcanoHeartInit>());
        S23HeartPuzzleBehaviour puzzle = Fill(Scenes.Make<S23HeartPuzzleBehaviour>("Heart Puzzle"));
        puzzle.heartBehaviour = Fill(Scenes.Make<S23HeartBehaviour>("Heart"));
        puzzle.sphere = Scenes.Make("Sphere", null, false);
        puzzle.sphere.AddComponent<FadeMeshFX>().thisMeshRenderer = puzzle.sphere.AddComponent<MeshRenderer>();
        puzzle.crystalAudioClipArray = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        puzzle.crystalBehaviour = new S23CrystalBehaviour[3];
        for (int i = 0; i < 3; i++)
        {
            S23CrystalBehaviour crystal = puzzle.crystalBehaviour[i] = Interactive<S23CrystalBehaviour>("Crystal " + i, 4f + i, 1f);
            crystal.puzzleBehaviour = puzzle;
            crystal.beatColor = Color.cyan;
            crystal.gameObject.AddComponent<MeshRenderer>();
            crystal.colorLerpAnimation = crystal.gameObject.AddComponent<ColorLerpAnimation>();
        }
    }

    static S23CrystalBehaviour[] crystals;
    static S23HeartBehaviour heart;

    // The volcano heart reached, its crystals in the order the puzzle drew (the order the player hears them beat).
    static void BeginTheHeart(string data)
    {
        BeginIn(data, SCENE.VOLCANO_HEART, VolcanoHeart);
        FieldInfo order = typeof(S23CrystalBehaviour).GetField("order", BindingFlags.Instance | BindingFlags.NonPublic);
        crystals = Object.FindObjectsOfType<S23CrystalBehaviour>().OrderBy(c => (int)order.GetValue(c)).ToArray();
        heart = Object.FindObjectOfType<S23HeartBehaviour>();
    }

    // The crystals of these orders tapped in turn, each once touch is back: the heart's speed when touch is back.
    static float Play(params int[] orders)
    {
        foreach (int order in orders)
        {
            Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 10));
            Game.Tap(crystals[order].name);
        }
        Game.RunUntil(() => Engine.IsTouchEnabled(), 20);
        return heart.speed;
    }

    static void FreezeTheHeart(string data)
    {
        BeginTheHeart(data);
        Game.RegisterScene(SCENE.VOLCANO_CAVE);

        // The first crystal beats (to the beat colour) and slows the heart; 0,1 slows it more; 0,1,2 freezes it and the
        // game goes on in the cave.
        Assert.Equal(2f, Play(0));
        Assert.Equal(Color.cyan, crystals[0].GetComponent<MeshRenderer>().material.color);
        Assert.Equal(1.5f, Play(0, 1));
        Assert.Equal(0.5f, Play(0, 1, 2));
        Assert.True(Game.InScene(SCENE.VOLCANO_CAVE));
        Assert.Contains("STATE#S23_VOLCANO_HEART_FROZEN", Saved());
        Assert.Contains("COMPLETED_TASK#LEVEL3_FROZE_VOLCANO_HEART", Saved());
        Assert.True(Game.Achieved("VOLCANO_HEART"));
    }

    static void WrongCrystal(string data)
    {
        BeginTheHeart(data);
        Assert.Equal(2f, Play(0));

        // The replay begun with the second crystal: the heart races and the first crystal alone is right again.
        Assert.Equal(2.5f, Play(1));
        Assert.Equal(2f, Play(0));
    }

    #endregion

    #region S24 Magic room

    static void Village(GameObject init)
    {
        foreach (S21DoorBehaviour.MAGIC_ROOM_LOCATION place in Enum.GetValues(typeof(S21DoorBehaviour.MAGIC_ROOM_LOCATION)))
        {
            Interactive<S21DoorBehaviour>("To " + place, 2.5f + (int)place, 1f).magicRoomLocation = place;
        }
    }

    // One puzzle of three blocks saving its states, the L/R controllers, the bridge controller (two bridge blocks), bridge
    // 2, the tree, the reachable leaf and the doors named as their types.
    static void Room(GameObject init)
    {
        MagicRoomInit room = Fill(init.AddComponent<MagicRoomInit>());
        room.mainAreaCollider = Scenes.Make<BoxCollider>("Main Area");
        S24PuzzleBehaviour puzzle = Scenes.Make<S24PuzzleBehaviour>("Puzzle");
        puzzle.blockBehaviour = Blocks(3, 0f);
        puzzle.currentPosition = new[] { 0, 1, 2 };
        puzzle.saveMode = true;
        foreach (S24PuzzleControllerBehaviour.RULE rule in Enum.GetValues(typeof(S24PuzzleControllerBehaviour.RULE)))
        {
            S24PuzzleControllerBehaviour controller = Interactive<S24PuzzleControllerBehaviour>(rule.ToString(), 3f + (int)rule, 2.5f);
            controller.rule = rule;
            controller.puzzle = new[] { puzzle };
        }
        Interactive<S24BridgeCotrollerBehaviour>("Bridge Controller", 5f, 2.5f).blockBehaviour = Blocks(2, -5f);
        Interactive<S24BridgeLocation2Behaviour>("Bridge 2", 6f, 2.5f);
        S24TreeBehaviour tree = Interactive<S24TreeBehaviour>("Tree", 7f, 2.5f);
        tree.mainAreaCollider = room.mainAreaCollider;
        room.treeCollider = tree.GetComponent<Collider>();
        S24LeafBehaviour leaf = Interactive<S24LeafBehaviour>("Leaf", 8f, 2.5f);
        leaf.reachable = true;
        leaf.leafMeshRenderer = leaf.gameObject.AddComponent<MeshRenderer>();
        foreach (S24DoorBehaviour.DOOR_TYPE type in Enum.GetValues(typeof(S24DoorBehaviour.DOOR_TYPE)))
        {
            Interactive<S24DoorBehaviour>(type.ToString(), 2f + (int)type, 1f).doorType = type;
        }
    }

    static S24BlockBehaviour[] Blocks(int count, float height)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            S24BlockBehaviour block = Scenes.Make<S24BlockBehaviour>("Block");
            block.transform.localPosition = new Vector3(i, height, 9f);
            block.realPositions = new Vector3(0f, 1f, 2f);
            return block;
        }).ToArray();
    }

    // Through a village door into the magic room, or through a magic room door out of it.
    static void Go(object door, SCENE scene)
    {
        Game.Tap(door.ToString());
        Assert.True(Game.RunUntil(() => Game.InScene(scene) && Engine.IsTouchEnabled(), 20));
    }

    // Into the controllers' place, the controllers turned in turn (the blocks move to the heights of the state, which is
    // set and saved a second later), and out.
    static void Turn(string rules, string state)
    {
        Go("To PUZZLE_COTROLLERS", SCENE.MAGIC_ROOM);
        foreach (char rule in rules)
        {
            Game.Tap(rule.ToString());
            StandIn.RunSeconds(1.2f);
        }
        Assert.Equal(state.Select(c => c - '1' + 0f), Object.FindObjectOfType<S24PuzzleBehaviour>().blockBehaviour.Select(b => b.transform.localPosition.y));
        Go(S24DoorBehaviour.DOOR_TYPE.PUZZLE_COTROLLERS, SCENE.VILLAGE);
        Assert.Contains("STATE#S24_PUZZLE_STATE_" + state, Saved());
    }

    static void MagicRoom(string data)
    {
        BeginIn(data, SCENE.VILLAGE, Village);
        Game.RegisterScene(SCENE.MAGIC_ROOM, Room);
        Game.RegisterScene(SCENE.FOREST);

        // At the controllers 123 → R 311 → L 133 → R 321, the state saved alone.
        Turn("RLR", "321");
        Assert.DoesNotContain("STATE#S24_PUZZLE_STATE_311", Saved());

        // At the bridge controller the bridge rises.
        Go("To BRIDGE_CONTROLLER", SCENE.MAGIC_ROOM);
        Game.Tap("Bridge Controller");
        Game.Await(FLAG_STATE_ID.S24_BRIDGE_UP, 10);
        Assert.Contains("STATE#S24_BRIDGE_UP", Saved());
        Assert.True(Game.Achieved("MAGIC_ROOM_BRIDGE"));
        Go(S24DoorBehaviour.DOOR_TYPE.BRIDGE_CONTROLLER, SCENE.VILLAGE);

        // 321 → R 212 → L 331 → R 222: from the bridge to bridge 2, the tree, and the leaf there.
        Turn("RLR", "222");
        Go("To BRIDGE", SCENE.MAGIC_ROOM);
        Game.Tap("Bridge 2");
        Game.Await(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2, 10);
        Game.Tap("Tree");
        Game.Await(FLAG_STATE_ID.S24_TREE_LOCATION, 10);
        Game.Tap("Leaf");
        Game.Await(FLAG_STATE_ID.S24_LEAF_TAKEN, 10);
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.LEAF));
        Assert.Contains("STATE#S24_LEAF_TAKEN", Saved());
        Go(S24DoorBehaviour.DOOR_TYPE.BRIDGE_TO_VILLAGE, SCENE.VILLAGE);

        // 222 → L 311 opens the way to the forest.
        Turn("L", "311");
        Go("To FOREST", SCENE.MAGIC_ROOM);
        Game.Tap(S24DoorBehaviour.DOOR_TYPE.TO_FOREST.ToString());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.FOREST) && Game.State == GameState.Play, 10));
    }

    #endregion

    #region Scene content and playing

    // What a behaviour plays with: a one-second shot (where the scene's location puts the camera) for each cinematic, a
    // step of Mii's for each path, sounds, its own transform as handle or bone.
    static T Fill<T>(T behaviour) where T : Component
    {
        return Game.Fill(behaviour, field =>
        {
            Type type = field.FieldType;
            return type == typeof(CinematicCameraController) ? Scenes.Make<CinematicCameraController>(field.Name)
                : type == typeof(CharacterMotionController) ? Scenes.Make<CharacterMotionController>(field.Name)
                : type == typeof(AudioSource) ? Scenes.Make<AudioSource>(field.Name)
                : type == typeof(AudioSource[]) ? new[] { Scenes.Make<AudioSource>("1"), Scenes.Make<AudioSource>("2") }
                : type == typeof(WELVEREX_AudioLayer) ? Scenes.Make<WELVEREX_AudioLayer>(field.Name)
                : type == typeof(Transform) ? behaviour.transform : null;
        });
    }

    // A tap target on the interactive layer with the behaviour, filled.
    static T Interactive<T>(string name, float x, float y) where T : InteractiveObjectBehaviour
    {
        return Game.Interactive(Fill(Game.Tappable(name, new Vector3(x, y, 7f)).AddComponent<T>()));
    }

    #endregion
}
