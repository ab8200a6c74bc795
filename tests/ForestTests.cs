using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// S29 Forest (level 4): the caterpillar's back tapped turns its head (task), the leaf refused by the back is eaten at the
// head (task done, achievement, caterpillar gone); the door leads to the magic room, which makes the caterpillar a cocoon;
// back in the forest the cocoon tapped gives the transition (achievement, constellation, threads), the threads are taken.
public class ForestTests
{
    [Fact]
    public void TheLeafFeedsTheCaterpillarWhoseCocoonGivesTheTransitionAndTheThreads()
    {
        NewProcess.Run(typeof(ForestTests), nameof(Chain), Game.NewDataFolder());
    }

    static string folder;

    static void Chain(string data)
    {
        folder = data;
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DUMP);
        Game.RegisterScene(SCENE.FOREST, Forest);
        Game.RegisterScene(SCENE.MAGIC_ROOM, init =>
        {
            MagicRoomInit room = Fill(init.AddComponent<MagicRoomInit>());
            room.mainAreaCollider = room.treeCollider = Scenes.Make<BoxCollider>("Area");
        });
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_4);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DUMP) && Engine.IsTouchEnabled(), 20));
        Enter();

        // The back tapped: the head returns, says hello and is hungry; the task is given.
        Tap("Back");
        Game.Await(FLAG_STATE_ID.S29_CATERPILLAR_EXAMINED, 40);
        Assert.Contains("TASK#LEVEL3_FEED_CATERPILLAR", Saved());

        // The leaf on the back is refused and kept; the head tapped asks for food.
        Use(INVENTORY_ITEM.LEAF, "Back");
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled() && Engine.GetInventory().GetSelectedItem() == INVENTORY_ITEM.NULL, 10));
        Assert.Equal("Leaves on the back of the caterpillar.", Game.Balloon().text);
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.LEAF));
        Tap("Head");
        Assert.Equal("The caterpillar is hungry.", Game.Balloon().text);

        // The leaf at the head: eaten, the caterpillar climbs away; task done, achievement, saved.
        Use(INVENTORY_ITEM.LEAF, "Head");
        Game.Await(FLAG_STATE_ID.S29_CATERPILLAR_ATE_LEAVES, 40);
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.LEAF));
        Assert.Null(GameObject.Find("Caterpillar"));
        Assert.Null(GameObject.Find("Back"));
        Assert.True(Engine.GetPlayerCamera().enabled);
        Assert.Contains("COMPLETED_TASK#LEVEL3_FEED_CATERPILLAR", Saved());
        Assert.Contains("STATE#S29_CATERPILLAR_ATE_LEAVES", Saved());
        Assert.True(Game.Achieved("FEED_CATERPILLAR"));

        // The door: to the magic room's forest side, where the caterpillar has become a cocoon.
        Tap("Door");
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MAGIC_ROOM) && Engine.IsTouchEnabled(), 20));
        Assert.Contains("STATE#S29_CATERPILLAR_CELL", Saved());
        Assert.True(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_FOREST_LOCATION_2));

        // Back in the forest (the magic room's door is VolcanoHeartAndMagicRoomTests' path): the cocoon alone, no threads.
        Enter();
        Assert.Null(GameObject.Find("Caterpillar"));
        Assert.Null(GameObject.Find("Threads"));
        Assert.False(GameObject.Find("Constellation").GetComponent<Collider>().enabled);
        Tap("Cocoon");
        Game.Await(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE, 40);
        Assert.Null(GameObject.Find("Cocoon"));
        Assert.True(GameObject.Find("Constellation").GetComponent<Collider>().enabled);
        Assert.NotNull(GameObject.Find("Threads"));
        Assert.True(Game.Achieved("TRANSITION"));
        Assert.Contains("STATE#S29_CATERPILLAR_TRANSITION_DONE", Saved());

        // Left and come back to: the threads wait; taken, they stay taken.
        Enter();
        Assert.Null(GameObject.Find("Cocoon"));
        Assert.True(GameObject.Find("Constellation").GetComponent<MeshRenderer>().enabled);
        Tap("Threads");
        Game.Await(FLAG_STATE_ID.S29_THREADS_TAKEN, 40);
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.THREADS));
        Assert.Contains("STATE#S29_THREADS_TAKEN", Saved());
        Enter();
        Assert.Null(GameObject.Find("Threads"));
    }

    static void Enter()
    {
        Engine.GetSceneManager().ChangeScene(SCENE.FOREST, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.FOREST) && Engine.IsTouchEnabled(), 20));
    }

    // The caterpillar (head in its base, back beside it), the cocoon, the constellation, the threads and the door.
    static void Forest(GameObject init)
    {
        Fill(init.AddComponent<ForestInit>());
        Transform caterpillar = Scenes.Make("Caterpillar").transform;
        S29CaterpillarFrontBehaviour head = Interactive<S29CaterpillarFrontBehaviour>("Head", 3.5f, INVENTORY_ITEM.LEAF);
        head.transform.SetParent(caterpillar);
        S29CaterpillarBackBehaviour back = Interactive<S29CaterpillarBackBehaviour>("Back", 4.5f, INVENTORY_ITEM.LEAF);
        head.baseTransform = caterpillar;
        head.caterpillarBackBehaviour = back;
        head.backInteractiveObject = back.gameObject;
        back.caterpillarFrontBehaviour = head;
        S29CaterpillarCellBehaviour cocoon = Interactive<S29CaterpillarCellBehaviour>("Cocoon", 5.5f);
        cocoon.constellationBehaviour = Interactive<S29TransitionConstellationBehaviour>("Constellation", 6.5f);
        cocoon.threadsBehaviour = Interactive<S29ThreadsBehaviour>("Threads", 7.5f);
        Interactive<S29DoorBehaviour>("Door", 2.5f);
    }

    // A behaviour's blank things: a one-second shot for each cinematic, a step of Mii's for each path, blank clips, sounds,
    // bones, cameras and renderers, a place above it as pivot.
    static T Fill<T>(T behaviour) where T : Component
    {
        Type[] made = { typeof(AudioSource), typeof(WELVEREX_AudioLayer), typeof(Camera), typeof(SkinnedMeshRenderer) };
        return Game.Fill(behaviour, field =>
        {
            Type type = field.FieldType;
            return made.Contains(type) ? Scenes.Make(field.Name).AddComponent(type)
                : type == typeof(CinematicCameraController) ? Scenes.Make<CinematicCameraController>(field.Name)
                : type == typeof(CharacterMotionController) ? Scenes.Make<CharacterMotionController>(field.Name)
                : type == typeof(GameObject) ? Scenes.Make(field.Name)
                : type == typeof(AnimationClip) ? new AnimationClip { name = field.Name }
                : type == typeof(AnimationClip[]) ? new[] { new AnimationClip { name = field.Name } }
                : type == typeof(AudioClip) ? new AudioClip()
                : type == typeof(ParticleSystem[]) ? new ParticleSystem[0]
                : type == typeof(Transform) ? Game.Place(behaviour.transform.position + Vector3.up * 2f) : null;
        });
    }

    // A tap target on the interactive layer, with a renderer and the behaviour, filled, taking these items.
    static T Interactive<T>(string name, float x, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        GameObject target = Game.Tappable(name, new Vector3(x, 1f, 7f));
        target.AddComponent<MeshRenderer>();
        return Game.Interactive(Fill(target.AddComponent<T>()), items);
    }

    // Tapped once the camera (turned by a balloon) is still.
    static void Tap(string name)
    {
        Transform camera = Engine.GetActiveCamera().transform;
        for (int i = 0; i < 300; i++)
        {
            Quaternion last = camera.rotation;
            StandIn.RunFrames(1);
            if (Quaternion.Angle(last, camera.rotation) < 0.001f)
            {
                break;
            }
        }
        Game.Tap(name);
    }

    // The item put in the inventory and chosen as its item button does, then the object tapped.
    static void Use(INVENTORY_ITEM item, string name)
    {
        if (!WELVEREX_Inventory.HasItem(item))
        {
            Engine.GetInventory().AddItem(item);
        }
        Engine.GetInventory().SelectItem(item);
        StandIn.RunFrames(1);
        Tap(name);
    }

    static string[] Saved() => Game.Save(folder, LEVEL.LEVEL_4);
}
