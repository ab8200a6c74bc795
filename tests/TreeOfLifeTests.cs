using Brisatec.UI;
using Host;
using UnityEngine;
using Xunit;

// S41–S45: the intro's tree, tapped once the tutorial lets it, restores the rail cart station snapshot and goes to the
// mine; at the place of birth (level 7) the egg breaks in three taps and the crystals, tapped in order, play the outro
// that earns chapter 4 and goes to the credits.
public class TreeOfLifeTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheIntroTreeAnswersOnceTheCameraWasRotatedOrTutorialsAreOffAndLeadsToTheMine(bool tutorials)
    {
        NewProcess.Run(typeof(TreeOfLifeTests), nameof(TapTheTree), Game.NewDataFolder(), tutorials);
    }

    [Fact]
    public void AtThePlaceOfBirthTheEggBreaksAndTheCrystalsTappedInOrderPlayTheOutroThatEarnsChapter4()
    {
        NewProcess.Run(typeof(TreeOfLifeTests), nameof(PlaceOfBirth), Game.NewDataFolder());
    }

    #region S41 intro tree

    // The intro's tree as S41Tree reads it: its camera path into the tree, the scene's lightning, three narrator texts
    // and the wind; a tap target on the interactive layer.
    static GameObject Tree()
    {
        GameObject tree = Game.Tappable("Tree", new Vector3(0f, 4f, 0f));
        CinematicCameraController intoTree = Scenes.Make<CinematicCameraController>("CCC - Into Tree");
        intoTree.cameraLocations = new CinematicCameraController.CameraLocation[2];
        for (int i = 0; i < 2; i++)
        {
            intoTree.cameraLocations[i] = new CinematicCameraController.CameraLocation
            {
                location = Scenes.Make("Location " + i, intoTree.transform).transform,
                lookAt = tree.transform,
                duration = 4f * i
            };
        }
        intoTree.cameraLocations[0].location.position = new Vector3(0f, 5f, -12f);
        intoTree.cameraLocations[1].location.position = new Vector3(0f, 4f, -3f);
        NarratorUI[] narrators = new NarratorUI[3];
        for (int i = 0; i < narrators.Length; i++)
        {
            GameObject narrator = Scenes.Make("Narrator " + i, null, false);
            narrators[i] = narrator.AddComponent<NarratorUI>();
            Scenes.Set(narrators[i], "animator", narrator.AddComponent<Animator>(), "panel", Scenes.Make("Panel", narrator.transform, false),
                "m_Text", Scenes.Make<UnityEngine.UI.Text>("Text", narrator.transform));
            narrator.SetActive(true);
        }
        AudioClip wind = new AudioClip();
        StandIn.SetClipLength(wind, 12f);
        S41Tree behaviour = tree.AddComponent<S41Tree>();
        Scenes.Set(behaviour, "cccIntoTree", intoTree, "lightingFX", Object.FindObjectOfType<LightingFX>(),
            "m_NarratorUI", narrators, "wind2DAudioClip", wind);
        Game.Interactive(behaviour);
        return tree;
    }

    static void TapTheTree(string data, bool tutorials)
    {
        Game.Boot(data);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO)));
        Engine.SetTutorialEnabled(tutorials);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.TREE_OF_LIFE_INTRO) && Engine.IsTouchEnabled(), 60));
        StandIn.RunSeconds(2f);
        Game.RegisterScene(SCENE.MINE);
        GameObject tree = Tree();
        GameObjectsState flags = Engine.GetGameObjectsState();

        if (tutorials)
        {
            // Before the camera is turned the tree does not answer.
            Game.Tap(tree.name, 0);
            StandIn.RunFrames(5);
            Assert.False(flags.GetState(FLAG_STATE_ID.S41_TAP_ON_TREE_TUTORIAL));
            Assert.Equal(GameState.Play, Game.State);

            Vector2 start = new Vector2(200f, 200f);
            Touches(new Touch { position = start, phase = TouchPhase.Began },
                new Touch { position = start + new Vector2(40f, 0f), deltaPosition = new Vector2(40f, 0f), phase = TouchPhase.Moved },
                new Touch { position = start + new Vector2(50f, 0f), deltaPosition = new Vector2(10f, 0f), phase = TouchPhase.Moved },
                new Touch { position = start + new Vector2(50f, 0f), phase = TouchPhase.Ended });
            Assert.True(flags.GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL));
            StandIn.RunSeconds(1f);
        }

        Game.Tap(tree.name, 0);
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S41_TAP_ON_TREE_TUTORIAL), 1));
        Assert.Equal(GameState.Cinematic, Game.State);
        Assert.False(Engine.IsTouchEnabled());

        // The snapshot replaces the intro's flags with the rail cart station's, at the intro level; the scene change
        // saves it as the mine's.
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.MINE), 60));
        Assert.False(flags.GetState(FLAG_STATE_ID.GAME_INTRO));
        Assert.True(flags.GetState(FLAG_STATE_ID.S17_MAGNET_LOCATION_1));
        Assert.True(flags.GetState(FLAG_STATE_ID.S17_CAR_LOCATION_2));
        Assert.Equal(LEVEL.INTRO, LevelManager.CurrentLevel);
        Assert.Equal(SCENE.TREE_OF_LIFE_INTRO, Engine.GetSceneManager().GetPrevScene());
        string[] save = Game.Save(data, LEVEL.INTRO);
        Assert.Contains("SCENE#MINE", save);
        Assert.Contains("STATE#S17_CAR_LOCATION_2", save);
    }

    static void Touches(params Touch[] touches)
    {
        foreach (Touch touch in touches)
        {
            StandIn.SetTouches(touch);
            StandIn.RunFrames(1);
        }
    }

    #endregion

    #region S44 place of birth

    static readonly Color CRYSTAL_BEGIN = new Color(0.2f, 0.2f, 0.8f, 1f);
    static readonly Color CRYSTAL_GLOW = Color.white;
    static readonly Color CRYSTAL_FADE = new Color(0.2f, 0.2f, 0.8f, 0.1f);

    static AudioClip Sound()
    {
        AudioClip clip = new AudioClip();
        StandIn.SetClipLength(clip, 2f);
        return clip;
    }

    // A camera path that holds still at the place, looking at the point, for the duration.
    static CinematicCameraController Still(string name, Vector3 place, Vector3 lookAt, float duration)
    {
        CinematicCameraController ccc = Scenes.Make<CinematicCameraController>(name);
        ccc.cameraLocations = new CinematicCameraController.CameraLocation[2];
        for (int i = 0; i < 2; i++)
        {
            ccc.cameraLocations[i] = new CinematicCameraController.CameraLocation
            {
                location = Game.Place(place, "Location " + i, ccc.transform),
                lookAt = Game.Place(lookAt, "Look At " + i, ccc.transform),
                duration = duration * i
            };
        }
        return ccc;
    }

    static CharacterMotionController Walk(string name, Vector3 to)
    {
        CharacterMotionController path = Scenes.Make<CharacterMotionController>(name);
        path.characterLocation = new[] { Game.Place(to, "Location", path.transform) };
        return path;
    }

    static S44ChildBehaviour Child(string name)
    {
        S44ChildBehaviour child = Scenes.Make<S44ChildBehaviour>(name);
        child.introAnimationClip = Game.Clip(child, name + "-intro", 2f);
        return child;
    }

    // The place of birth: the scene camera looks at the egg; the player camera's paths end looking at five crystals.
    static void BuildPlaceOfBirth(GameObject _init)
    {
        Vector3 egg = new Vector3(20f, 1f, 0f);
        Vector3 crystals = new Vector3(0f, 1f, 0f);
        Vector3 crystalsView = new Vector3(0f, 1f, -8f);

        S44_Init_PlaceOfBirth init = _init.AddComponent<S44_Init_PlaceOfBirth>();
        init.sceneCamera = Scenes.Make<Camera>("Scene Camera");
        init.sceneCamera.enabled = false;
        init.sceneCamera.transform.position = egg + new Vector3(0f, 0f, -5f);
        init.sceneCameraIntroAnimationClip = Game.Clip(init.sceneCamera, "scene-camera-intro", 10f);
        init.sceneCameraMoCloseUpAnimationClip = Game.Clip(init.sceneCamera, "scene-camera-mo-close-up", 3f);
        init.leafBehaviour = Scenes.Make<S44LeafBehaviour>("Leaf");
        init.leafBehaviour.animator = init.leafBehaviour.gameObject.AddComponent<Animator>();
        init.leafBehaviour.leafFlightAnimaitonClip = Game.Clip(init.leafBehaviour, "leaf-flight", 4f);
        init.miiCloseUpPlayerCameraLocation = Game.Place(new Vector3(0f, 2f, -10f), "Mii Close Up Camera");
        init.miiClimbPlayerCameraLocation = Game.Place(new Vector3(0f, 2f, -9f), "Mii Climb Camera");
        init.cccStartGameplay = Still("CCC - Start Gameplay", crystalsView, crystals, 3f);
        init.cccAfterCredits = Still("CCC - After Credits", new Vector3(0f, 10f, -20f), crystals, 4f);
        init.cccFlyingBoat = Still("CCC - Flying Boat", new Vector3(0f, 20f, -20f), new Vector3(0f, 20f, 0f), 4f);
        init.moBehaviour = Scenes.Make<S44MoBehaviour>("Mo");
        init.moBehaviour.rotateToMiiAnimationClip = Game.Clip(init.moBehaviour, "mo-rotate-to-mii", 2f);
        init.moBehaviour.miiClimbsLocation = Game.Place(new Vector3(1f, 0f, -4f), "Mo Where Mii Climbs");
        init.yellowMaleBehaviour = Child("Yellow Male");
        init.orangeMaleBehaviour = Child("Orange Male");
        init.pinkFemaleBehaviour = Child("Pink Female");
        init.pinkFemaleBehaviour.breakEggAnimationClip = Game.Clip(init.pinkFemaleBehaviour, "female-break-egg", 3f);
        init.eggsParent = Scenes.Make("Eggs");

        Transform boat = Scenes.Make("Flying Boat").transform;
        init.flyingBoatTransformLerpAnimation = boat.gameObject.AddComponent<TransformLerpAnimation>();
        init.flyingBoatInitLocation = Game.Place(new Vector3(0f, 5f, 5f), "Flying Boat Start");
        init.flyingBoatDestination = Game.Place(new Vector3(0f, 30f, 100f), "Flying Boat Destination");
        init.flyingBoatMiiLocation = Game.Place(boat.position, "Mii Seat", boat);
        init.flyingBoatMoLocation = Game.Place(boat.position, "Mo Seat", boat);
        init.beyondthosehillsFadeMeshFX = Scenes.Make<FadeMeshFX>("Beyond Those Hills");
        init.beyondthosehillsFadeMeshFX.thisMeshRenderer = init.beyondthosehillsFadeMeshFX.gameObject.AddComponent<MeshRenderer>();
        init.pathFromCave = Walk("Path From Cave", new Vector3(0f, 0f, -6f));
        init.pathCloseUp = Walk("Path Close Up", new Vector3(0f, 0f, -5f));
        init.pathClimbOn = Walk("Path Climb On", new Vector3(1f, 0f, -4f));
        init.pathHide = Walk("Path Hide", new Vector3(5f, 0f, -4f));
        init.introMusicAudioClip = Sound();
        init.loopMusicAudioClip = Sound();
        init.outroMusicAudioClip = Sound();

        // The female's egg, whole and then broken, in the eggs' nest.
        S44EggBehaviour eggBehaviour = Game.Tappable<S44EggBehaviour>("Egg", egg);
        eggBehaviour.transform.SetParent(init.eggsParent.transform, true);
        eggBehaviour.initPlaceOfBirthBehaviour = init;
        eggBehaviour.femaleBehaviour = init.pinkFemaleBehaviour;
        eggBehaviour.wholeEgg = Scenes.Make("Whole Egg", eggBehaviour.transform);
        eggBehaviour.brokenEgg = Scenes.Make("Broken Egg", eggBehaviour.transform);
        eggBehaviour.breakEggAnimationClip = Game.Clip(eggBehaviour.brokenEgg.transform, "egg-break", 3f);
        eggBehaviour.eggParts = new[] { Game.Place(egg, "Egg Part", eggBehaviour.brokenEgg.transform) };
        eggBehaviour.eggPartsTarget = new[] { Game.Place(egg + new Vector3(0.5f, -0.5f, 0f), "Egg Part Target", eggBehaviour.transform) };
        eggBehaviour.breakEggAudioClip = new[] { Sound(), Sound(), Sound() };
        eggBehaviour.eggMusicAudioSource = eggBehaviour.gameObject.AddComponent<AudioSource>();

        // Five crystals in a row; each crystal's camera path holds on the row.
        for (int i = 0; i < 5; i++)
        {
            S44CrystalBehaviour crystal = Game.Tappable<S44CrystalBehaviour>("Crystal " + i, crystals + new Vector3(i - 2f, 0f, 0f));
            crystal.gameObject.AddComponent<MeshRenderer>();
            crystal.gameObject.AddComponent<ColorLerpAnimation>();
            crystal.gameObject.AddComponent<AudioSource>();
            crystal.crystalIndex = i;
            crystal.cccNextCrystal = Still("CCC - Next Crystal " + i, crystalsView, crystals, 2f);
            crystal.colorBegin = CRYSTAL_BEGIN;
            crystal.colorGlow = CRYSTAL_GLOW;
            crystal.colorFade = CRYSTAL_FADE;
            crystal.crystalPS = Scenes.Make<ParticleSystem>("Sparks", crystal.transform);
            crystal.initBehaviour = init;
        }
    }

    static void PlaceOfBirth(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.PLACE_OF_BIRTH, BuildPlaceOfBirth);
        Game.RegisterScene(SCENE.CREDITS_SCENE);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_7);

        // The intro: Mii comes from the cave, the children greet him, Mo waits where Mii climbs on; the egg is played
        // through the scene camera.
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.PLACE_OF_BIRTH) && Game.Playable(), 60));
        S44_Init_PlaceOfBirth init = Object.FindObjectOfType<S44_Init_PlaceOfBirth>();
        Assert.Same(init.sceneCamera, Engine.GetActiveCamera());
        Assert.Equal(init.moBehaviour.miiClimbsLocation.position, init.moBehaviour.transform.position);
        Assert.False(init.leafBehaviour.gameObject.activeSelf);

        // Three taps break the egg: the shell, its pieces, then the female comes out and the crystals' gameplay begins
        // through the player camera.
        S44EggBehaviour egg = Object.FindObjectOfType<S44EggBehaviour>();
        GameObject wholeEgg = egg.wholeEgg;
        GameObject brokenEgg = egg.brokenEgg;
        Assert.False(brokenEgg.activeSelf);
        Game.Tap("Egg", 0);
        Assert.True(Game.RunUntil(() => brokenEgg.activeSelf, 1));
        Assert.False(wholeEgg.activeSelf);
        Assert.True(Game.RunUntil(Game.Playable, 2));
        Game.Tap("Egg", 0);
        Assert.True(Game.RunUntil(() => egg.eggParts[0].position == egg.eggPartsTarget[0].position, 1));
        Assert.True(Game.RunUntil(Game.Playable, 2));
        Game.Tap("Egg", 0);
        Assert.True(Game.RunUntil(() => brokenEgg.GetComponent<Animation>().IsPlaying("egg-break"), 1));
        Assert.True(init.pinkFemaleBehaviour.GetComponent<Animation>().IsPlaying("female-break-egg"));
        Assert.True(Game.RunUntil(() => Engine.GetActiveCamera() == Engine.GetPlayerCamera() && Game.Playable(), 20));
        Assert.Equal(33f, Engine.GetPlayerCamera().fieldOfView);

        // A crystal out of turn only glows and goes back to its colour.
        GameObject last = GameObject.Find("Crystal 4");
        Game.Tap(last.name, 0);
        Assert.True(Game.RunUntil(() => last.GetComponent<MeshRenderer>().material.color == CRYSTAL_GLOW, 1));
        Assert.True(Game.RunUntil(Game.Playable, 2));
        Assert.Equal(CRYSTAL_BEGIN, last.GetComponent<MeshRenderer>().material.color);
        Assert.False(last.GetComponentInChildren<ParticleSystem>().isPlaying);

        // In turn, each is spent and fades, and the next one's turn comes.
        for (int i = 0; i < 4; i++)
        {
            GameObject crystal = GameObject.Find("Crystal " + i);
            Game.Tap(crystal.name, 0);
            Assert.True(Game.RunUntil(() => crystal.GetComponentInChildren<ParticleSystem>().isPlaying, 1));
            Assert.True(Game.RunUntil(Game.Playable, 3));
            Assert.True(Game.RunUntil(() => crystal.GetComponent<MeshRenderer>().material.color == CRYSTAL_FADE, 3));
        }

        // The last one plays the outro: Mo boards the flying boat, the children and the eggs are gone, chapter 4 is
        // earned and the credits follow.
        Game.Tap("Crystal 4", 0);
        Assert.True(Game.RunUntil(() => Game.State == GameState.ChangeScene, 60));
        Assert.Same(init.flyingBoatMoLocation, init.moBehaviour.transform.parent);
        Assert.False(init.pinkFemaleBehaviour.gameObject.activeSelf);
        Assert.False(init.eggsParent.activeSelf);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CREDITS_SCENE), 10));
        Assert.Equal("true", Game.Achievement(data, ACHIEVEMENT_ID.CHAPTER_4_COMPLETED).Element("completed").Value);
    }

    #endregion
}
