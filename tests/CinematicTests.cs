using System;
using Brisatec.UI;
using Host;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// A cinematic as the game runs one (CameraManager: masks opened, a camera path, masks closed back to Play); the
// path's options; fast-forward while the HUD's corner button is held in a cinematic (the host drives
// FastForwardManager through FastForwardButton, not the InputManager); fades; the narrative panel, narrator and super
// title texts.
public class CinematicTests
{
    [Fact]
    public void ACinematicOpensTheMasksTakesTheCameraAlongItsPathAndGivesItBackToPlay()
    {
        NewProcess.Run(typeof(CinematicTests), nameof(Cinematic), Game.NewDataFolder());
    }

    [Fact]
    public void APathCanStartAndEndAtTheCameraStayAtItsEndLeaveThePositionOrTheLookAtAloneOrBeSkipped()
    {
        NewProcess.Run(typeof(CinematicTests), nameof(PathOptions), Game.NewDataFolder());
    }

    [Fact]
    public void HoldingTheCornerSpeedsTimeAndSoundOnlyInACinematicThatAllowsIt()
    {
        NewProcess.Run(typeof(CinematicTests), nameof(FastForward), Game.NewDataFolder());
    }

    [Fact]
    public void FadesSetThePanelsColourAndSpeedAndReturnTheirDuration()
    {
        NewProcess.Run(typeof(CinematicTests), nameof(Fades), Game.NewDataFolder());
    }

    [Fact]
    public void TheNarrativePanelNarratorAndSuperTitleShowTheirTexts()
    {
        NewProcess.Run(typeof(CinematicTests), nameof(Texts), Game.NewDataFolder());
    }

    const float FRAME = Program.FRAME_TIME;

    // A camera path through the places (camera, look-at, duration of the way there), started the frame after it is
    // made, as a scene's path has been.
    static CinematicCameraController Path(params (Vector3 camera, Vector3 lookAt, float duration)[] places)
    {
        CinematicCameraController path = Scenes.Make<CinematicCameraController>("CCC");
        path.cameraLocations = new CinematicCameraController.CameraLocation[places.Length];
        for (int i = 0; i < places.Length; i++)
        {
            CinematicCameraController.CameraLocation location = new CinematicCameraController.CameraLocation();
            location.location = Scenes.Make("Location " + i, path.transform).transform;
            location.location.position = places[i].camera;
            location.lookAt = Scenes.Make("Look At " + i, path.transform).transform;
            location.lookAt.position = places[i].lookAt;
            location.duration = places[i].duration;
            path.cameraLocations[i] = location;
        }
        return path;
    }

    static readonly (Vector3 camera, Vector3 lookAt, float duration) A = (new Vector3(10f, 2f, 0f), new Vector3(10f, 1f, 5f), 0f);
    static readonly (Vector3 camera, Vector3 lookAt, float duration) B = (new Vector3(12f, 2f, 0f), new Vector3(12f, 1f, 5f), 1f);
    static readonly (Vector3 camera, Vector3 lookAt, float duration) C = (new Vector3(14f, 3f, 0f), new Vector3(14f, 1f, 5f), 2f);

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.02f, "expected " + expected + ", was " + actual);
    }

    // Frames for the seconds of game time (at time scale 1).
    static void Run(float seconds)
    {
        StandIn.RunFrames((int)Math.Round(seconds / FRAME));
    }

    static void Cinematic(string data)
    {
        Game.PlayAfterTheIntro(data);
        CameraManager cameras = Engine.GetCameraManager();
        Transform camera = Engine.GetPlayerCamera().transform;
        Transform pivot = Engine.GetPlayerCameraLookAtPivot();
        Animator masks = GameObject.Find("Cinematic Masks").GetComponent<Animator>();
        CinematicCameraController path = Path(A, B, C);
        StandIn.RunFrames(1);
        Vector3 cameraBefore = camera.position;
        Vector3 pivotBefore = pivot.position;

        cameras.CinematicMaskOpen();
        cameras.StartCinematicCameraAnimation(path);
        Assert.Equal(GameState.Cinematic, Game.State);
        Assert.True(masks.GetBool("OpenBool"));
        Assert.False(Engine.IsTouchEnabled());
        Assert.Equal(3f, cameras.GetCinematicControllerTotalDuration());

        // From the first place to the second in its second, then to the third in its two; there the camera goes back.
        StandIn.RunFrames(1);
        Near(A.camera, camera.position);
        Run(1f - FRAME);
        Near(B.camera, camera.position);
        Near(B.lookAt, pivot.position);
        Run(2f - FRAME);
        Near(C.camera, camera.position);
        Near(C.lookAt, pivot.position);
        StandIn.RunFrames(3);
        Assert.Equal(cameraBefore, camera.position);
        Assert.Equal(pivotBefore, pivot.position);

        cameras.CinematicMaskClose();
        Assert.False(masks.GetBool("OpenBool"));
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 1));
        Assert.True(Engine.IsTouchEnabled());
    }

    static void PathOptions(string data)
    {
        Game.PlayAfterTheIntro(data);
        CameraManager cameras = Engine.GetCameraManager();
        Transform camera = Engine.GetPlayerCamera().transform;
        Transform pivot = Engine.GetPlayerCameraLookAtPivot();

        // From where the camera is to the first place, on to the second, then back over the end's duration.
        CinematicCameraController round = Path(B, C);
        round.usingCurrentLocationAtBegin = true;
        round.usingCurrentLocationAtEnd = true;
        round.currentLocationAtEndDuration = 1.5f;
        StandIn.RunFrames(1);
        Vector3 start = camera.position;
        cameras.StartCinematicCameraAnimation(round);
        Assert.Equal(4.5f, cameras.GetCinematicControllerTotalDuration());
        Run(1f);
        Near(B.camera, camera.position);
        Run(2f - FRAME);
        Near(C.camera, camera.position);
        Run(0.75f);
        float away = Vector3.Distance(start, camera.position);
        Assert.InRange(away, 0.1f, Vector3.Distance(start, C.camera) - 0.1f);
        Run(0.75f + 4 * FRAME);
        Assert.Equal(start, camera.position);

        // Kept at its last place.
        CinematicCameraController stay = Path(A, B);
        stay.usingLastLocationAtEnd = true;
        StandIn.RunFrames(1);
        cameras.StartCinematicCameraAnimation(stay);
        Assert.Equal(1f, cameras.GetCinematicControllerTotalDuration());
        Run(1f + 3 * FRAME);
        Near(B.camera, camera.position);
        Near(B.lookAt, pivot.position);

        // Ignoring the position, only the look-at moves; ignoring the look-at, only the camera.
        Vector3 cameraAt = camera.position;
        CinematicCameraController lookOnly = Path(C, (A.camera, A.lookAt, 0.5f));
        lookOnly.usingLastLocationAtEnd = true;
        cameras.StartCinematicCameraAnimation(lookOnly, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);
        Run(0.5f + 2 * FRAME);
        Assert.Equal(cameraAt, camera.position);
        Near(A.lookAt, pivot.position);
        Vector3 pivotAt = pivot.position;
        CinematicCameraController moveOnly = Path(B, C);
        moveOnly.usingLastLocationAtEnd = true;
        cameras.StartCinematicCameraAnimation(moveOnly, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.LOOKAT);
        Run(2f + 2 * FRAME);
        Near(C.camera, camera.position);
        Assert.Equal(pivotAt, pivot.position);

        // Skipped to its end: at its last place at once, and the path stops.
        CinematicCameraController skipped = Path(A, B, C);
        StandIn.RunFrames(1);
        cameras.StartCinematicCameraAnimation(skipped);
        Run(0.5f);
        cameras.SetCinematicCameraAnimationToEnd(skipped);
        Assert.Equal(C.camera, camera.position);
        Assert.Equal(C.lookAt, pivot.position);
        Run(3f);
        Assert.Equal(C.camera, camera.position);
    }

    static void FastForward(string data)
    {
        Game.PlayAfterTheIntro(data);
        CameraManager cameras = Engine.GetCameraManager();
        AudioMixer mixer = Engine.Settings.AudioSettings.Mixer;
        Animator indicator = GameObject.Find("Fast Forward Indicator").GetComponent<Animator>();
        Vector3 corner = new Vector3(Screen.width - 20f, Screen.height - 20f, 0f);
        float max = Engine.Settings.MaxFastForwardTimeScale;
        FastForwardManager.FastForwardState told = FastForwardManager.FastForwardState.Disabled;
        FastForwardManager.onFastForwardChange += state => told = state;

        // In Play the corner does nothing.
        StandIn.SetMouse(corner, true);
        StandIn.RunFrames(2);
        Assert.Equal(1f, Time.timeScale);
        StandIn.SetMouse(corner);

        // A cinematic allows it: held, game time runs at the settings' top speed, with the mixer's pitch and volumes;
        // the mouse held elsewhere does not.
        cameras.CinematicMaskOpen();
        StandIn.RunFrames(1);
        Assert.True(indicator.GetBool("EnabledBool"));
        Assert.False(indicator.GetBool("ActivatedBool"));
        StandIn.SetMouse(corner, true);
        StandIn.RunFrames(2);
        Assert.Equal(max, Time.timeScale);
        Assert.True(indicator.GetBool("ActivatedBool"));
        Assert.Equal(max, Mixer(mixer, "FastForwardPitch"));
        Assert.Equal(Engine.Settings.AudioSettings.minFastForwardVoume, Mixer(mixer, "FastForwardVolume"));
        Assert.Equal(0f, Mixer(mixer, "FastForwardSoundVolume"));
        float time = Time.time;
        StandIn.RunFrames(3);
        Assert.Equal(time + 3 * FRAME * max, Time.time, 4);
        StandIn.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), true);
        StandIn.RunFrames(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(indicator.GetBool("ActivatedBool"));
        Assert.Equal(FastForwardManager.FastForwardState.Enabled, told);
        Assert.Equal(1f, Mixer(mixer, "FastForwardPitch"));
        Assert.Equal(0f, Mixer(mixer, "FastForwardVolume"));
        Assert.Equal(-80f, Mixer(mixer, "FastForwardSoundVolume"));
        StandIn.SetMouse(corner);

        // One finger on the corner speeds it; two do not.
        Hold(2, new Touch { fingerId = 0, position = corner });
        Assert.Equal(max, Time.timeScale);
        Hold(2, new Touch { fingerId = 0, position = corner }, new Touch { fingerId = 1, position = corner });
        Assert.Equal(1f, Time.timeScale);

        // Closing the cinematic while the corner is held ends it.
        StandIn.SetMouse(corner, true);
        StandIn.RunFrames(2);
        Assert.Equal(max, Time.timeScale);
        cameras.CinematicMaskClose();
        StandIn.RunFrames(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(indicator.GetBool("EnabledBool"));
        Assert.True(Game.RunUntil(() => Game.State == GameState.Play, 1));

        // A cinematic opened with fast-forward disabled does not take it, until a later opening enables it.
        cameras.CinematicMaskOpen(CinematicParam.FastForwardDisabled);
        StandIn.RunFrames(2);
        Assert.Equal(GameState.Cinematic, Game.State);
        Assert.Equal(1f, Time.timeScale);
        cameras.CinematicMaskOpen(CinematicParam.FastForwardEnabled);
        StandIn.RunFrames(2);
        Assert.Equal(max, Time.timeScale);
    }

    static float Mixer(AudioMixer mixer, string name)
    {
        float value;
        Assert.True(mixer.GetFloat(name, out value));
        return value;
    }

    // The touches held for the frames (put down in the first), not lifted yet.
    static void Hold(int frames, params Touch[] touches)
    {
        for (int i = 0; i < frames; i++)
        {
            for (int t = 0; t < touches.Length; t++)
            {
                touches[t].phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary;
            }
            StandIn.SetTouches(touches);
            StandIn.RunFrames(1);
        }
    }

    static void Fades(string data)
    {
        Game.PlayAfterTheIntro(data);
        CameraManager cameras = Engine.GetCameraManager();
        Image panel = GameObject.Find("Fade Panel").GetComponent<Image>();
        Animator fade = panel.GetComponent<Animator>();

        // The panel turns to the colour, opaque, and its animation runs to the end in the duration.
        Assert.Equal(2f, cameras.FadeIn(new Color(1f, 1f, 1f, 0f), 2f));
        Assert.Equal(Color.white, panel.color);
        Assert.True(fade.GetBool("OpenBool"));
        Assert.Equal(0.5f, fade.speed);

        // Without a colour a fade out is black; without a duration it takes the panel's.
        Assert.Equal(cameras.GetBlackFadePanelDuration(), cameras.FadeOut());
        Assert.Equal(Color.black, panel.color);
        Assert.False(fade.GetBool("OpenBool"));
        Assert.Equal(1f / cameras.GetBlackFadePanelDuration(), fade.speed);

        // A fade of no duration plays at the animation's own speed.
        Assert.Equal(0f, cameras.FadeInBlack(0f));
        Assert.True(fade.GetBool("OpenBool"));
        Assert.Equal(1f, fade.speed);
    }

    static void Texts(string data)
    {
        Game.PlayAfterTheIntro(data);

        // The super title: the text, white unless given a colour, shown and hidden over its duration.
        Animator title = GameObject.Find("Super Title").GetComponent<Animator>();
        Text titleText = title.GetComponentInChildren<Text>();
        Assert.Equal(3f, SuperTitle.Show("D41_SUPER_1"));
        Assert.Equal("The tree of life.", titleText.text);
        Assert.Equal(Color.white, titleText.color);
        Assert.True(title.GetBool("OpenMenuBool"));
        Assert.Equal(3f, SuperTitle.Hide());
        Assert.False(title.GetBool("OpenMenuBool"));

        // The narrator: the text where it is told to stand.
        NarratorUI narrator = GameObject.Find("Narrator").GetComponent<NarratorUI>();
        Transform place = Scenes.Make("Narrator Place").transform;
        place.position = new Vector3(3f, 2f, 1f);
        narrator.Show("D41_SUPER_2", place);
        Assert.Equal("The tree is old.", narrator.GetComponentInChildren<Text>(true).text);
        Assert.Equal(place.position, narrator.transform.position);
        Assert.True(narrator.GetComponent<Animator>().GetBool("OpenMenuBool"));
        narrator.Hide();
        Assert.False(narrator.GetComponent<Animator>().GetBool("OpenMenuBool"));

        // The narrative panel: header and body, the colour keeping the panel's own alpha; open, the camera is locked;
        // its close button closes it, unlocks the camera and runs what was given for its closing.
        GameObject menu = GameObject.Find("Narrative Menu");
        Image image = GameObject.Find("Narrative Menu/Image").GetComponent<Image>();
        image.color = new Color(1f, 1f, 1f, 0.5f);
        int closed = 0;
        Assert.Equal(0.3f, NarrativeMenu.ShowMessage("TITLE_CHAPTER_1", "D41_SUPER_3", Color.red, () => closed++));
        Assert.Equal("Chapter 1", GameObject.Find("Narrative Menu/Header").GetComponent<Text>().text);
        Assert.Equal("The tree is waiting.", GameObject.Find("Narrative Menu/Body").GetComponent<Text>().text);
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), image.color);
        Assert.True(menu.GetComponent<Animator>().GetBool("OpenMenuBool"));
        Assert.True(Engine.GetCameraManager().isCameraRotationLocked());
        GameObject.Find("Narrative Menu/Close Button").GetComponent<Button>().onClick.Invoke();
        Assert.False(menu.GetComponent<Animator>().GetBool("OpenMenuBool"));
        Assert.False(Engine.GetCameraManager().isCameraRotationLocked());
        Assert.Equal(1, closed);
    }
}
