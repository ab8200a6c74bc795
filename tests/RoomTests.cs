using System.Linq;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// S11 Room: level 1 begins in the room with Mii asleep (RoomInit's game intro); three taps on her wake her
// (S11SleepSystemBehaviour: two shakes, then the wake-up with CharacterEyesAnimation and the CHARACTER_INTRO_CIN
// prefab's CharacterIntroSequence). On a visit after the intro (level 2, from the cliff) a drawer opens and closes
// through AnimationManager.
public class RoomTests
{
    const string CHARACTER_INTRO = "CHARACTER_INTRO_CIN";

    [Fact]
    public void LevelOneBeginsWithMiiAsleepAndThreeTapsWakeHer()
    {
        NewProcess.Run(typeof(RoomTests), nameof(WakeMii), Game.NewDataFolder());
    }

    [Fact]
    public void AfterTheIntroADrawerOpensAndClosesThroughItsAnimation()
    {
        NewProcess.Run(typeof(RoomTests), nameof(OpenAndCloseADrawer), Game.NewDataFolder());
    }

    static void WakeMii(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.ROOM, BuildRoom);
        Engine.GetTaskManager().NextLevel();
        Camera introCamera = null;
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.Playable() && (introCamera = Find<Camera>("Intro Camera")) != null, 15));

        // Asleep: the intro camera moved to its place, Mii's bed in sleep mode, the character intro made once.
        GameObjectsState flags = Engine.GetGameObjectsState();
        Assert.Equal(LEVEL.LEVEL_1, LevelManager.CurrentLevel);
        Assert.True(flags.GetState(FLAG_STATE_ID.GAME_INTRO));
        Assert.False(flags.GetState(FLAG_STATE_ID.GAME_CHARACTER_INTRO_DONE));
        Assert.Same(introCamera, Engine.GetActiveCamera());
        Assert.True(introCamera.enabled);
        Assert.Equal(GameObject.Find("Intro Camera Target").transform.position, introCamera.transform.position);
        Assert.Equal(GameObject.Find("Player Intro").transform.position, Engine.GetCharacterMotor().transform.position);
        Assert.False(Find<MeshRenderer>("Bed Sheet").enabled);
        GameObject pivot = Find<S11SleepSystemBehaviour>("Mii Asleep").systemPivot;
        Assert.True(pivot.activeSelf);
        Assert.Single(Clones());
        CanvasGroup panel = Clones()[0].GetComponentInChildren<CanvasGroup>();
        Assert.Equal(0f, panel.alpha);

        // While Mii sleeps the drawer does not open; the clock tells she sleeps.
        Game.Tap("Drawer", 0);
        StandIn.RunFrames(4);
        Assert.False(flags.GetState(FLAG_STATE_ID.S11_DRAWER_1_OPENED));
        Assert.False(Find<Animation>("Drawer").isPlaying);
        Animator narrator = Find<Animator>("Narrator");
        Game.Tap("Clock", 0);
        Assert.True(Game.RunUntil(() => narrator.GetBool("OpenMenuBool"), 1));
        Assert.Equal(Language.T("D11_SUPER_SLEEPING_0"), narrator.GetComponentInChildren<Text>(true).text);

        // The first tap shakes her (and hides the narrator); a tap while she shakes is ignored; the second shakes her.
        Animator mii = Find<Animator>("Sleeping Mii");
        Animator sheet = Find<Animator>("Bed Sheet Animated");
        for (int i = 0; i < 2; i++)
        {
            Game.Tap("Mii Asleep", 0);
            Assert.True(Game.RunUntil(() => mii.GetBool("shake") && sheet.GetBool("shake"), 1));
            Assert.False(narrator.GetBool("OpenMenuBool"));
            Assert.True(Game.RunUntil(() => !mii.GetBool("shake"), 1));
            if (i == 0)
            {
                Game.Tap("Mii Asleep", 0);
            }
            StandIn.RunSeconds(0.6f);
            Assert.False(mii.GetBool("wakeup"));
        }

        // The third wakes her: no touch, the camera's wake-up clip, her eyes opening.
        Game.Tap("Mii Asleep", 0);
        Assert.True(Game.RunUntil(() => mii.GetBool("wakeup"), 1));
        Assert.True(sheet.GetBool("wakeup"));
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(introCamera.GetComponent<Animation>().IsPlaying("camera-wake"));
        Assert.True(Find<S11SleepSystemBehaviour>("Mii Asleep").miiEyes.GetComponent<Animation>().IsPlaying("eyes-open"));
        Assert.False(flags.GetState(FLAG_STATE_ID.GAME_CHARACTER_INTRO_DONE));

        // Near the clip's end the character intro (the one made on arrival) shows its panel and is done.
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.GAME_CHARACTER_INTRO_DONE), 2));
        Assert.Single(Clones());
        Assert.True(Game.RunUntil(() => panel.alpha == 1f, 1));

        // A second later Mii stands by the bed, seen through the player camera.
        Assert.True(Game.RunUntil(() => Engine.GetActiveCamera() == Engine.GetPlayerCamera(), 2));
        Assert.Equal(GameObject.Find("Mii Awake").transform.position, Engine.GetCharacterMotor().transform.position);
        Assert.True(Find<MeshRenderer>("Bed Sheet").enabled);
        Assert.False(pivot.activeSelf);
        Assert.False(introCamera.enabled);

        // Once the panel has been shown and faded, the room is the player's: the intro is over and touch is back.
        Assert.True(Game.RunUntil(() => !flags.GetState(FLAG_STATE_ID.GAME_INTRO), 5));
        Assert.Equal(0f, panel.alpha);
        Assert.True(Engine.IsTouchEnabled());
    }

    static void OpenAndCloseADrawer(string data)
    {
        Game.PlayTheIntro(data);
        Game.RegisterScene(SCENE.CLIFF);
        Game.RegisterScene(SCENE.ROOM, BuildRoom);
        Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_2);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.CLIFF) && Game.State == GameState.Play, 10));

        // Through the cliff's room door: the carpet cinematic, then the player camera; no intro camera, no character intro.
        Engine.GetSceneManager().ChangeScene(SCENE.ROOM, LOCATION.DEFAULT_LOCATION, true);
        Assert.True(Game.RunUntil(() => Game.InScene(SCENE.ROOM) && Game.Playable() && Engine.GetActiveCamera() == Engine.GetPlayerCamera(), 15));
        Assert.Empty(Clones());
        Assert.False(Find<Camera>("Intro Camera").enabled);

        // The drawer in front of the player: opened (touch off while its clip plays), found empty, saved.
        GameObjectsState flags = Engine.GetGameObjectsState();
        Camera camera = Engine.GetActiveCamera();
        GameObject drawer = GameObject.Find("Drawer");
        drawer.transform.position = camera.transform.position + camera.transform.forward * 3f;
        AnimationState open = drawer.GetComponent<Animation>()["drawer-open"];
        Game.Tap("Drawer", 0);
        Assert.True(Game.RunUntil(() => open.enabled, 1));
        Assert.True(open.speed > 0f);
        Assert.False(Engine.IsTouchEnabled());
        Assert.True(Game.RunUntil(() => flags.GetState(FLAG_STATE_ID.S11_DRAWER_1_OPENED), 2));
        Assert.Equal(Language.T("D11_DRAWER_EMPTY"), Game.Balloon().text);
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 1));
        Assert.Contains("STATE#S11_DRAWER_1_OPENED", Game.Save(data, LEVEL.LEVEL_2));

        // Tapped again it closes: the same clip backwards.
        Engine.GetDialogBallon().Hide();
        Game.Tap("Drawer", 0);
        Assert.True(Game.RunUntil(() => open.enabled, 1));
        Assert.True(open.speed < 0f);
        Assert.False(flags.GetState(FLAG_STATE_ID.S11_DRAWER_1_OPENED));
        Assert.True(Game.RunUntil(() => Engine.IsTouchEnabled(), 2));
        Assert.DoesNotContain("STATE#S11_DRAWER_1_OPENED", Game.Save(data, LEVEL.LEVEL_2));
    }

    static T Find<T>(string name) where T : Component
    {
        GameObject found = GameObject.Find(name);
        return found == null ? null : found.GetComponent<T>();
    }

    static GameObject[] Clones()
    {
        return Object.FindObjectsOfType<CharacterIntroSequence>().Select(c => c.gameObject).Where(g => g.name == CHARACTER_INTRO + "(Clone)").ToArray();
    }

    // The room: its _INIT (RoomInit) with the intro camera, the lamp, the intro title, the carpet cinematic; Mii's bed
    // (the sleep system), the clock (an intro object), a drawer; the CHARACTER_INTRO_CIN prefab. The intro camera
    // looks along +z at the bed from its target place.
    static void BuildRoom(GameObject init)
    {
        StandIn.RegisterPrefab(CHARACTER_INTRO, () =>
        {
            GameObject root = Scenes.Make(CHARACTER_INTRO);
            FadeCanvasGroupUI fade = Scenes.Make<FadeCanvasGroupUI>("Character Panel", root.transform);
            fade.canvasGroup = fade.gameObject.AddComponent<CanvasGroup>();
            Scenes.Set(root.AddComponent<CharacterIntroSequence>(), "characterPanel", fade);
            return root;
        });
        GameObject characterIntro = Resources.Load<GameObject>(CHARACTER_INTRO);

        Camera introCamera = Scenes.Make<Camera>("Intro Camera");
        introCamera.transform.position = new Vector3(0f, 1f, -9f);
        introCamera.gameObject.AddComponent<TransformLerpAnimation>();
        AnimationClip wake = Game.Clip(introCamera.gameObject.AddComponent<Animation>(), "camera-wake", 2f);
        Transform introTarget = Scenes.Make("Intro Camera Target").transform;
        introTarget.position = new Vector3(0f, 1f, -5f);

        S11LampBehaviour lamp = Scenes.Make<S11LampBehaviour>("Lamp");
        Scenes.Set(lamp, "windowMeshRenderer", Scenes.Make<MeshRenderer>("Window"), "lightSwitchAudioSource", lamp.gameObject.AddComponent<AudioSource>());

        CinematicCameraController carpet = Scenes.Make<CinematicCameraController>("CCC - Carpet Unfold");
        CinematicCameraController.CameraLocation location = new CinematicCameraController.CameraLocation();
        carpet.usingCurrentLocationAtBegin = true;
        location.location = Scenes.Make("Location", carpet.transform).transform;
        location.location.position = new Vector3(0f, 2f, -6f);
        location.lookAt = Scenes.Make("Look At", carpet.transform).transform;
        location.duration = 1f;
        carpet.cameraLocations = new[] { location };

        S11IntroObjectsBehaviour clock = Game.Tappable<S11IntroObjectsBehaviour>("Clock", new Vector3(1.5f, 1f, 0f));
        Scenes.Set(clock, "m_NarratorUI", Find<NarratorUI>("Narrator"), "dialogBoxTransform",
            Enumerable.Range(0, 4).Select(i => Scenes.Make("Dialog Box " + i, clock.transform).transform).ToArray());

        S11SleepSystemBehaviour sleep = Game.Tappable<S11SleepSystemBehaviour>("Mii Asleep", new Vector3(0f, 1f, 0f));
        GameObject pivot = Scenes.Make("Sleep System Pivot", sleep.transform, false);
        CharacterEyesAnimation eyes = Scenes.Make<CharacterEyesAnimation>("Mii Eyes", pivot.transform);
        Scenes.Set(eyes, "openEyesAnimationClip", Game.Clip(eyes.gameObject.AddComponent<Animation>(), "eyes-open", 0.5f));
        SleepParticleFX sleepFX = Scenes.Make<SleepParticleFX>("Sleep FX", pivot.transform);
        sleepFX.zPS = Scenes.Make<ParticleSystem>("Z", sleepFX.transform);
        sleepFX.zPS.gameObject.AddComponent<MeshRenderer>();
        sleep.bedSheetMeshRenderer = Scenes.Make<MeshRenderer>("Bed Sheet", sleep.transform);
        sleep.systemPivot = pivot;
        sleep.sleepingMiiAnimator = Scenes.Make<Animator>("Sleeping Mii", pivot.transform);
        sleep.bedSheetAnimator = Scenes.Make<Animator>("Bed Sheet Animated", pivot.transform);
        sleep.miiEyes = eyes;
        sleep.sleepFX = sleepFX;
        sleep.introCamera = introCamera;
        sleep.introCameraWakeAnimationClip = wake;
        sleep.characterLocation = Scenes.Make("Mii Awake").transform;
        sleep.characterLocation.position = new Vector3(1f, 0f, -2f);
        sleep.pillowAudioSource = sleep.gameObject.AddComponent<AudioSource>();
        sleep.bedAudioSource = sleep.gameObject.AddComponent<AudioSource>();
        Scenes.Set(sleep, "characterIntroPrefabObject", characterIntro, "m_S11IntroObjectsBehaviour", clock);

        S11DrawerBehaviour drawer = Game.Tappable<S11DrawerBehaviour>("Drawer", new Vector3(-1.5f, 1f, 0f));
        drawer.drawer = S11DrawerBehaviour.DRAWER.drawer_1;
        drawer.drawerSoundFX = drawer.gameObject.AddComponent<AudioSource>();
        Game.Clip(drawer.gameObject.AddComponent<Animation>(), "drawer-open", 1f);

        RoomInit room = init.AddComponent<RoomInit>();
        room.introCamera = introCamera;
        room.introCameraTargetLocation = introTarget;
        room.playerIntroLocation = Scenes.Make("Player Intro").transform;
        room.playerIntroLocation.position = new Vector3(-1f, 0f, -2f);
        room.lampBehaviour = lamp;
        room.introTitleFadeFX = Scenes.Make<FadeMeshFX>("Intro Title");
        room.cccCarpetUnfold = carpet;
        room.sleepSystem = sleep;
        room.characterIntro = characterIntro.transform;
    }
}
