using Brisatec.Conversation;
using Brisatec.Inputs;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// S25/S26: the valley's bells rung in turn call Mool (BELLS_PUZZLE), who knits the threads into a sweater only once
// asked about the cold (DC25_MOOL_); the snow mountain sends Mii down without it; dressed (SWEATER), she rides up, the
// bucket catches four hot stones, they melt the ice block (ICE_BLOCK) and the cart leaves for the volcano.
public class MountainTests
{
    [Fact]
    public void BellsCallMoolWhoKnitsTheSweaterOnceAskedAboutTheCold()
    {
        NewProcess.Run(typeof(MountainTests), nameof(CallMool), Game.NewDataFolder());
    }

    [Fact]
    public void DressedMiiCatchesHotStonesThatMeltTheIceBlock()
    {
        NewProcess.Run(typeof(MountainTests), nameof(MeltTheIceBlock), Game.NewDataFolder());
    }

    static void CallMool(string data)
    {
        Reach(data, SCENE.MOUNTAIN_VALLEY);
        Assert.True(Game.RunUntil(Engine.IsTouchEnabled, 10));
        S25BellBehaviour[] bells = Object.FindObjectsOfType<S25BellBehaviour>();
        // Rung in turn until the puzzle's number of rings (random, 1 to 4) is passed.
        for (int i = 0; i < 5 && !Game.Achieved("BELLS_PUZZLE"); i++)
        {
            Tap(bells[i % 2]);
        }
        Assert.True(Game.Achieved("BELLS_PUZZLE"));
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S25_CREATURE_APPEARED) && Engine.IsTouchEnabled(), 10));
        S25MountainCreatureBehaviour mool = Object.FindObjectOfType<S25MountainCreatureBehaviour>();

        // Threads before the talk about the cold: rejected and kept.
        Engine.GetInventory().AddItem(INVENTORY_ITEM.THREADS);
        Use(INVENTORY_ITEM.THREADS, mool);
        Assert.True(Game.RunUntil(() => Game.Balloon().text == Language.T("D25_CREATURE_REJECT_THREADS"), 5));
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.THREADS));

        // A1, A2, B1, B2, B3 (the task, the talk ends); then, back from the cold mountain, C1, D3 (now offered), D2.
        Talk(mool, 1, 2, 1, 2, 3);
        Assert.Contains("TASK#LEVEL3_FIND_ROKM", Game.Save(data, LEVEL.LEVEL_4));
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_CONVERSATION_COLD_APPEAR);
        Talk(mool, 1, 3, 2);
        Assert.True(Game.Flag(FLAG_STATE_ID.S25_CONVERSATION_COLD_DONE));

        Use(INVENTORY_ITEM.THREADS, mool);
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S25_SWEATER_TAKEN) && Engine.IsTouchEnabled(), 60));
        Assert.Contains("INV#SWEATER", Game.Save(data, LEVEL.LEVEL_4));
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.THREADS));
    }

    static void MeltTheIceBlock(string data)
    {
        // No sweater: the cable car arrives, Mii is cold and rides back down.
        Reach(data, SCENE.SNOW_MOUNTAIN);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MOUNTAIN_VALLEY) && Engine.IsTouchEnabled(), 60));
        Assert.True(Game.Flag(FLAG_STATE_ID.S25_CONVERSATION_COLD_APPEAR));

        Transform mii = Engine.GetCharacterMotor().transform;
        Tappable<CharacterBehaviour>(mii.gameObject, mii.position, INVENTORY_ITEM.SWEATER);
        SkinnedMeshRenderer skin = mii.GetComponentInChildren<SkinnedMeshRenderer>();
        Mesh plain = skin.sharedMesh;
        Engine.GetInventory().AddItem(INVENTORY_ITEM.SWEATER);
        Use(INVENTORY_ITEM.SWEATER, mii);
        Assert.True(Game.Achieved("SWEATER"));
        Assert.NotSame(plain, skin.sharedMesh);
        Assert.False(Game.Flag(FLAG_STATE_ID.S25_CONVERSATION_COLD_APPEAR));

        // Up by the cable car, paid with the village's milk.
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_MILK_VOLUME_1);
        Ride(Object.FindObjectOfType<S25CableCarBehaviour>());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.SNOW_MOUNTAIN) && Engine.IsTouchEnabled(), 30));

        Tap(Object.FindObjectOfType<S26BucketBehaviour>());
        Assert.True(Game.RunUntil(() => Game.Flag(FLAG_STATE_ID.S26_BUCKET_TAKEN) && Engine.IsTouchEnabled(), 10));
        // Falling hot stones caught: the first is not enough, the fourth fills the bucket.
        for (int i = 0; i < 4; i++)
        {
            S26SmokeAshBehaviour stone = Tappable<S26SmokeAshBehaviour>(Scenes.Make("Hot Stone"), new Vector3(4f, 2f, 6f), INVENTORY_ITEM.BUCKET_EMPTY);
            stone.rockMeshRenderer = Scenes.Make<MeshRenderer>("Rock", stone.transform);
            Use(INVENTORY_ITEM.BUCKET_EMPTY, Wire(stone));
            Assert.True(i > 0 || Game.Balloon().text == Language.T("D26_NOT_ENOUGH_REDHOT_STONES"));
            Assert.True(Game.RunUntil(() => !stone.gameObject.activeSelf && Engine.IsTouchEnabled(), 10));
            Assert.Equal(i == 3, WELVEREX_Inventory.HasItem(INVENTORY_ITEM.BUCKET_STONES));
        }

        S26IceBlockBehaviour ice = Object.FindObjectOfType<S26IceBlockBehaviour>();
        Use(INVENTORY_ITEM.BUCKET_STONES, ice);
        Assert.True(Game.RunUntil(() => Game.Achieved("ICE_BLOCK") && Engine.IsTouchEnabled(), 10));
        Assert.Contains("STATE#S26_ICE_BLOCK_MELTED", Game.Save(data, LEVEL.LEVEL_4));
        Assert.True(Game.RunUntil(() => ice.transform.position == ice.meltIceBlockLocation.position, 2));
        Assert.False(ice.caveCollider.enabled);

        Ride(Object.FindObjectOfType<S26CartBehaviour>());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.VOLCANO), 20));
    }

    #region Scenes

    static object[] s_Parts;

    // After a first start's intro, the scene (chapter 3, level 4) changed to.
    static void Reach(string data, SCENE scene)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.MOUNTAIN_VALLEY, Valley);
        Game.RegisterScene(SCENE.SNOW_MOUNTAIN, Snow);
        Game.RegisterScene(SCENE.VOLCANO);
        LevelManager.CurrentLevel = LEVEL.LEVEL_4;
        Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, false);
        Assert.True(Game.RunUntil(() => Game.InScene(scene), 10));
    }

    static void Valley(GameObject init)
    {
        Parts();
        Wire(init.AddComponent<MountainValleyInit>()).cableCarBehaviour = Wire(Tappable<S25CableCarBehaviour>("Cable Car", 7f));
        S25MountainCreatureBehaviour mool = Tappable<S25MountainCreatureBehaviour>("Mool", 3f, INVENTORY_ITEM.THREADS);
        S25DoorBehaviour door = Scenes.Make<S25DoorBehaviour>("Door");
        door.mountainCreature = mool.gameObject;
        door.doorLerpAnimation = door.gameObject.AddComponent<TransformLerpAnimation>();
        S25ConversationFinalBehaviour talk = mool.gameObject.AddComponent<S25ConversationFinalBehaviour>();
        talk.moolBehaviour = mool;
        mool.doorBehaviour = Wire(door);
        Scenes.Set(Wire(mool), "conversationResponse", Wire(talk));
        S25BellsPuzzleBehaviour puzzle = Scenes.Make<S25BellsPuzzleBehaviour>("Bells");
        puzzle.doorBehaviour = door;
        for (int i = 0; i < 2; i++)
        {
            S25BellBehaviour bell = Tappable<S25BellBehaviour>("Bell " + i, 4f + i);
            bell.gameObject.AddComponent<Animator>().Play("Base.Idle"); // its controller's first state
            Scenes.Set(Wire(bell), "bellsPuzzleBehaviour", puzzle, "pitch", (S25BellBehaviour.PITCH)(i + 1));
        }
    }

    static void Snow(GameObject init)
    {
        Parts();
        SnowMountainInit snow = Wire(init.AddComponent<SnowMountainInit>());
        snow.cableCarBehaviour = Wire(Tappable<S26CableCarBehaviour>("Cable Car", 7f));
        snow.cartBehaviour = Wire(Tappable<S26CartBehaviour>("Cart", 6f));
        Wire(Tappable<S26BucketBehaviour>("Bucket", 3f)).gameObject.AddComponent<MeshRenderer>();
        S26IceBlockBehaviour ice = Tappable<S26IceBlockBehaviour>("Ice Block", 5f, INVENTORY_ITEM.BUCKET_STONES);
        ice.meltIceBlockLocation = Game.Place(new Vector3(5f, -1f, 6f), "Melted Ice Block");
        ice.iceBlockLerp = ice.gameObject.AddComponent<TransformLerpAnimation>();
        ice.caveCollider = Scenes.Make<BoxCollider>("Cave");
        Wire(ice);
    }

    // A scene's shared parts: a shot from the location's camera place (objects in a row before it), a walk to Mii's place.
    static void Parts()
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("CCC");
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Game.Place(new Vector3(5f, 1.5f, 1f), "Shot"), lookAt = Game.Place(new Vector3(5f, 1f, 5f), "Shot Look At"), duration = 2f
        };
        ccc.cameraLocations = new[] { shot, shot };
        CharacterMotionController path = Scenes.Make<CharacterMotionController>("Path");
        path.estimatedDuration = 1f;
        path.characterLocation = new[] { Game.Place(new Vector3(4f, 0f, 3.5f), "Mii Place") };
        AnimationClip clip = new AnimationClip { name = "ride" };
        StandIn.SetClipLength(clip, 2f);
        WELVEREX_AudioLayer sound = Scenes.Make<WELVEREX_AudioLayer>("Sound");
        ColliderEnableBehaviour colliders = Scenes.Make<ColliderEnableBehaviour>("Colliders");
        colliders.enableColliders = colliders.disableColliders = new Collider[0];
        MeshRenderer prop = Scenes.Make<MeshRenderer>("Prop");
        s_Parts = new object[] { ccc, path, path.characterLocation[0], clip, sound, sound.GetComponent<AudioSource>(), new AudioClip(), colliders,
            Scenes.Make<ParticleSystem>("Smoke"), prop, prop.gameObject, Scenes.Make<MeshRenderer>("Cable").gameObject.AddComponent<TextureScroll>(),
            Scenes.Make<WELVEREX_PlayAndStopAudioLayerBehvaiour>("Lava") };
    }

    // The inspector references still empty, each given the scene's shared part of its type.
    static T Wire<T>(T behaviour) where T : Component => Game.Wire(behaviour, s_Parts);

    static T Tappable<T>(string name, float x, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        return Game.Tappable<T>(name, new Vector3(x, 1f, 6f), items);
    }

    // The behaviour (added if missing) behind an InteractiveObject taking the items, with a collider taps reach.
    static T Tappable<T>(GameObject tappable, Vector3 position, params INVENTORY_ITEM[] items) where T : InteractiveObjectBehaviour
    {
        tappable.layer = Engine.INTERACTIVE_OBJECT_LAYER;
        tappable.transform.position = position;
        tappable.AddComponent<BoxCollider>();
        return Game.Interactive(tappable.GetComponent<T>() ?? tappable.AddComponent<T>(), items);
    }

    #endregion

    #region Playing

    // Once the camera stands still (it turns to what was tapped).
    static void Tap(Component target)
    {
        Assert.True(Game.CameraStill(5));
        Game.Tap(target);
    }

    // The item chosen as its inventory button does, then the object tapped.
    static void Use(INVENTORY_ITEM item, Component target)
    {
        Engine.GetInventory().SelectItem(item);
        StandIn.RunFrames(1);
        Tap(target);
    }

    // The vehicle's panel's first action.
    static void Ride(Component vehicle)
    {
        Tap(vehicle);
        Assert.True(Game.RunUntil(() => Game.State == GameState.MultipleActionsPanel, 1));
        GameObject.Find("Multiple Actions/Buttons").GetComponentInChildren<Button>().onClick.Invoke();
    }

    // Mool tapped, then each box chosen once the choices are up, until the talk ends.
    static void Talk(Component mool, params int[] boxes)
    {
        Tap(mool);
        foreach (int box in boxes)
        {
            Assert.True(Game.RunUntil(() => Object.FindObjectOfType<ConversationManager>().GetComponent<Animator>().GetBool("ShowBool"), 30));
            InputManager.OnDialogueOptionAct((ConversationActionBox.ActionBoxId)box);
        }
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play && Engine.IsTouchEnabled(), 30));
    }

    #endregion
}
