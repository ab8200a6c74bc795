using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// S33 Temple / S34 Desert horn (level 6): four cubes aligned raise the hidden stone (achievement), the stone cup taken
// opens the passage to the horn; there the tube at position 0 and the bung pulled in the storm call the flying boat.
public class TempleAndHornTests
{
    [Fact]
    public void TheAlignedCubesRaiseTheCupWhosePassageLeadsToTheHornThatCallsTheFlyingBoatInTheStorm()
    {
        NewProcess.Run(typeof(TempleAndHornTests), nameof(TempleToTreeOfLife), Game.NewDataFolder());
    }

    static void TempleToTreeOfLife(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.DESERT_RELICS);
        Game.RegisterScene(SCENE.TEMPLE_ROOM, Temple);
        Game.RegisterScene(SCENE.DESERT_HORN, Horn);
        Game.RegisterScene(SCENE.TREE_OF_LIFE);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_6);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT_RELICS) && Game.State == GameState.Play, 10));
        Engine.GetSceneManager().ChangeScene(SCENE.TEMPLE_ROOM, LOCATION.DEFAULT_LOCATION);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TEMPLE_ROOM) && Game.Playable(), 20));
        GameObjectsState flags = Engine.GetGameObjectsState();

        // Cubes at quarters 2, 2, 0, 0; cube 2 turns with cube 3. A second tap while they turn does nothing.
        S33PuzzleAltar altar = Object.FindObjectOfType<S33PuzzleAltar>();
        S33PuzzleCubeBehaviour[] cubes = altar.cubes;
        Game.Tap(cubes[2]);
        Game.Tap(cubes[2]);
        Assert.True(Game.RunUntil(() => !altar.IsAnimate(), 3));
        Assert.Equal(new[] { 2, 2, 1, 1 }, cubes.Select(c => c.puzzlePosition));

        // Aligned: the circle of life cinematic shows the hidden stone, the puzzle is solved at quarter 2.
        Game.Tap(cubes[2]);
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S33_PUZZLE_SOLVED) && Game.Playable(), 10));
        Assert.All(cubes, c => Assert.InRange(c.transform.localEulerAngles.y, 179.5f, 180.5f));
        S33HiddenStoneBehaviour stone = altar.hiddenStone;
        Assert.Equal(stone.showLocation.position, stone.transform.position);
        Assert.True(Game.Achieved("TEMPLE_PUZZLE"));
        Assert.Contains("STATE#S33_PUZZLE_SOLVED_POSITION_2", Game.Save(data, LEVEL.LEVEL_6));

        // Solved, a cube tapped only shows the circle of life again.
        Game.Tap(cubes[0]);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(Game.Playable, 5));
        Assert.Equal(2, cubes[0].puzzlePosition);

        // The stone cup taken: the stone sinks, the secret passage opens; through it Mii goes to the horn.
        Game.Tap(Object.FindObjectOfType<S33StoneCupBehaviour>());
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S33_STONE_CUP_TAKEN) && Game.Playable(), 10));
        Assert.True(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.STONE_CUP_LIQUID));
        Assert.Equal(stone.hideLocation.position, stone.transform.position);
        Game.Tap(Object.FindObjectOfType<S33SecretPassageBehaviour>());
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.DESERT_HORN) && Game.Playable() &&
            Engine.GetCharacterMotor().transform.position == new Vector3(2f, 0f, 3f), 20));

        // The tube into the horn mouth.
        S34HornBungBehaviour bung = Object.FindObjectOfType<S34HornBungBehaviour>();
        S34TubeBehaviour tube = bung.tubeBehaviour;
        S34FlyingBoatBehaviour boat = bung.flyingBoatBehaviour;
        S34DustStormBehaviour storm = bung.dustStormBehaviour;
        Engine.GetInventory().AddItem(INVENTORY_ITEM.TUBE);
        Engine.GetInventory().SelectItem(INVENTORY_ITEM.TUBE);
        StandIn.RunFrames(1);
        Game.Tap(Object.FindObjectOfType<S34HornMouthBehaviour>());
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S34_TUBE_ADDED) && Game.Playable(), 5));
        Assert.False(WELVEREX_Inventory.HasItem(INVENTORY_ITEM.TUBE));

        // No storm: the same line whatever the tube. In the storm, the tube at position 1 gives its line; no boat.
        Assert.False(storm.IsDustStormActive());
        Horn(bung, "D34_HORN_SOUND_3");
        Game.Tap(tube);
        Assert.True(Game.RunUntil(() => tube.GetTubeState() == 1, 2));
        Assert.True(Game.RunUntil(storm.IsDustStormActive, 20));
        Horn(bung, "D34_HORN_SOUND_2");
        Assert.True(storm.IsDustStormActive());

        // Position 0 in the storm: the storm stops, the boat lands, takes Mii aboard and flies to the tree of life.
        Game.Tap(tube);
        Assert.True(Game.RunUntil(() => tube.GetTubeState() == 0, 2));
        Game.Tap(bung);
        Assert.True(Game.RunUntil(() => !storm.IsDustStormActive(), 3));
        Assert.True(Game.RunUntil(() => boat.transform.position == boat.boatLandingLocations[1].position, 30));
        Assert.True(Game.RunUntil(() => Engine.GetCharacterMotor().transform.position == boat.miiBoatLocation.position, 5));
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE), 30));
    }

    // The bung pulled: the horn's line with touch back, the bung closed again.
    static void Horn(S34HornBungBehaviour bung, string line)
    {
        Game.Tap(bung);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => Game.Playable() && Game.Balloon().text == Language.T(line), 5));
        Assert.True(Game.RunUntil(() => bung.transform.position == bung.closeLocation.position, 2));
    }

    #region Scene content (one view: every cinematic holds the camera where the location puts it)

    static void Temple(GameObject init)
    {
        Scenes.Set(init.AddComponent<S33_Init_TempleRoom>(), "cccDefault", Ccc(2f));
        AudioSource sound = init.AddComponent<AudioSource>();
        S33HiddenStoneBehaviour stone = Scenes.Make<S33HiddenStoneBehaviour>("Hidden Stone");
        Scenes.Set(stone, "showLocation", Place(5f, 2f, 7f), "hideLocation", Place(5f, -2f, 7f), "stoneAudio", sound,
            "tranformLerp", stone.gameObject.AddComponent<TransformLerpAnimation>(),
            "altarLocationCollider", Scenes.Make<BoxCollider>("Altar Location"));

        S33PuzzleAltar altar = Scenes.Make<S33PuzzleAltar>("Altar");
        S33PuzzleCubeBehaviour[] cubes = Enumerable.Range(0, 4)
            .Select(i => Game.Tappable<S33PuzzleCubeBehaviour>("Cube " + i, new Vector3(3.2f + 1.2f * i, 0f, 4f))).ToArray();
        for (int i = 0; i < cubes.Length; i++)
        {
            cubes[i].transform.localRotation = Quaternion.Euler(0f, i < 2 ? 180f : 0f, 0f);
            Scenes.Set(cubes[i], "cubeIndex", i, "puzzlePosition", i < 2 ? 2 : 0, "puzzleAltar", altar,
                "lerpAnimation", cubes[i].gameObject.AddComponent<LerpAnimation>(), "stoneAudioSource", sound,
                "connectedCube", new[] { cubes[(i + 1) % 4] });
        }
        Scenes.Set(altar, "cccCircleOfLife", Ccc(3f), "hiddenStone", stone, "cubes", cubes);

        // The cup rises with the stone; the passage (a change to the horn) slides open.
        S33StoneCupBehaviour cup = Game.Tappable<S33StoneCupBehaviour>("Stone Cup", Vector3.zero);
        cup.transform.SetParent(stone.transform, false);
        ChangeSceneBehaviour exit = Game.Tappable<ChangeSceneBehaviour>("Secret Passage", Vector3.zero);
        exit.scene = SCENE.DESERT_HORN;
        S33SecretPassageBehaviour passage = exit.gameObject.AddComponent<S33SecretPassageBehaviour>();
        Scenes.Set(passage, "secretPassageLerpAnimation", exit.gameObject.AddComponent<TransformLerpAnimation>(),
            "secretPassageCloseLocation", Place(7f, 2f, 8f), "secretPassageOpenLocation", Place(7f, 2f, 9f),
            "secretPassageCollider", exit.GetComponent<Collider>(), "secretPassageAudioSource", sound);
        Scenes.Set(cup, "cccGetStoneCup", Ccc(2f), "secretPassageBehaviour", passage, "hiddenStoneBehaviour", stone,
            "getStoneAudioSource", sound, "liquidMeshRenderer", cup.gameObject.AddComponent<MeshRenderer>());
    }

    static void Horn(GameObject init)
    {
        CharacterMotionController fromTemple = Scenes.Make<CharacterMotionController>("Path From Temple");
        fromTemple.characterLocation = new[] { Place(2f, 0f, 3f) };
        Scenes.Set(init.AddComponent<S34_Init_DesertHorn>(), "cccFromTemple", Ccc(2f), "pathFromTemple", fromTemple);
        AudioSource sound = init.AddComponent<AudioSource>();

        S34TubeBehaviour tube = Game.Tappable<S34TubeBehaviour>("Tube", new Vector3(3.8f, 1.5f, 6f));
        Scenes.Set(tube, "tubeSkinnedMeshRenderer", tube.gameObject.AddComponent<SkinnedMeshRenderer>(),
            "tubeCollider", tube.GetComponent<Collider>(), "tubeBaseAnimationObject", tube.gameObject,
            "tubeAddAnimationClip", Game.Clip(null, "tube-add", 1f), "rotateBone_1", Place(0f, 0f, 0f),
            "rotateBone_2", Place(0f, 0f, 0f));
        S34HornMouthBehaviour mouth = Game.Tappable<S34HornMouthBehaviour>("Horn Mouth", new Vector3(2.5f, 1.5f, 6f), INVENTORY_ITEM.TUBE);
        Scenes.Set(mouth, "tubeBehaviour", tube, "addTubeAudioClip", new AudioClip());

        S34DustStormBehaviour storm = Scenes.Make<S34DustStormBehaviour>("Dust Storm");
        storm.gameObject.AddComponent<AudioSource>();
        storm.dustStormEmitter = storm.gameObject.AddComponent<ParticleEmitter>();
        storm.windAudioLayer = storm.gameObject.AddComponent<WELVEREX_AudioLayer>();

        S34FlyingBoatBehaviour boat = Scenes.Make<S34FlyingBoatBehaviour>("Flying Boat");
        boat.gameObject.AddComponent<TransformLerpAnimation>();
        boat.propellerAutoRotate = Scenes.Make<AutoRotate>("Propeller", boat.transform);
        boat.flyingBoatAnimationClip = Game.Clip(null, "flying-boat-arrival", 3f);
        boat.cccFlyingBoatArrival = boat.cccFlyingBoatDeparture = Ccc(5f);
        boat.cameraLandingLocation = boat.miiLandingLocation = Place(5f, 1.5f, 1f);
        boat.miiBoatLocation = Scenes.Make("Mii On Boat", boat.transform).transform;
        boat.boatLandingLocations = new[] { Place(5f, 6f, 12f), Place(5f, 0f, 8f) };
        boat.boatHorizonLocation = Place(5f, 10f, 60f);
        boat.transitionMusic = new AudioClip();

        S34HornBungBehaviour bung = Game.Tappable<S34HornBungBehaviour>("Bung", new Vector3(6.5f, 1.5f, 6f));
        bung.gameObject.AddComponent<TransformLerpAnimation>();
        Scenes.Set(bung, "flyingBoatBehaviour", boat, "tubeBehaviour", tube, "dustStormBehaviour", storm,
            "closeLocation", Place(6.5f, 1.5f, 6f), "openLocation", Place(6.5f, 1.8f, 6f), "pullBungAudioSource", sound,
            "hornAudioSource", sound, "hornAudioClipArray", Enumerable.Range(0, 4).Select(i => new AudioClip()).ToArray());
    }

    static Transform Place(float x, float y, float z) => Game.Place(new Vector3(x, y, z));

    static CinematicCameraController Ccc(float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>("CCC");
        CinematicCameraController.CameraLocation shot = new CinematicCameraController.CameraLocation
        {
            location = Place(5f, 1.5f, 1f), lookAt = Place(5f, 1f, 5f), duration = duration
        };
        ccc.cameraLocations = new[] { shot, shot };
        return ccc;
    }

    #endregion

    #region Playing

    #endregion
}
