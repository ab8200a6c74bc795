/*
 * Sets up the desert scene on arrival and either plays the game intro or runs an elevator ride.
 * Behave stops the music, clears the lever-position flag, and then runs GameIntro or DefualtIntro.
 * DefualtIntro picks one coroutine from the previous scene and the flags, in a fixed priority.
 * Each elevator coroutine moves the elevator's parent to a marker, parents the character to it,
 * starts a cinematic camera and plays an elevator clip. AboveTrapDoor and DownToPlatform hand
 * control back to the player, while MineToCliff and DownToMine change scene near the clip's end.
 * The coroutines are started by name string, so their names must match these calls.
 */
using System.Collections;
using WELVEREX.FX.Lighting;
using UnityEngine;

public class DesertInit : InteractiveObjectBehaviour
{
    public CinematicCameraController cccPlatform;
    public CinematicCameraController cccMine;
    public CinematicCameraController cccCliffFromMine;
    public CinematicCameraController cccAboveTrapDoor;
    public GameObject elevator;
    public Transform characterParenting;
    public Transform elevatorPositionPlatform;
    public Transform elevatorPositionTrapDoor;
    public AudioSource elevatorAudioSource;
    public AudioClip elevatorDownAudioClip;
    public WELVEREX_AudioLoop windAudioLoop;
    public MeshRenderer cloudMeshRenderer;

    public Camera introCamera;
    public Camera introSkydomCamera;
    public Transform[] introCameraLocation;
    public Transform[] introSkydomCameraLocation;
    public AudioClip wind2DAudioClip;

    private const string elevatorDownToPlatfromAnimation = "elevator-down-platform";
    private const string elevatorDownToMineAnimation = "elevator-down-mine";

    public override void Behave()
    {
        WELVEREX_MusicManager.StopAllMusic(3);
        // Cleared on every arrival, so S16LeverBehaviour's walk to the lever plays again on the
        // next use.
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S16_CHARACTER_LEVER_POSITION);

        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO))
        {
            StartCoroutine("GameIntro");
        }
        else
        {
            DefualtIntro();
        }
    }
    /// <summary>
    /// Order matters: arriving from the mine wins over both flags, then the pool position, then an
    /// opened trap door. With none of these, AboveTrapDoor runs.
    /// </summary>
    void DefualtIntro()
    {
        windAudioLoop.Play();

        if (Engine.GetSceneManager().GetPrevScene() == SCENE.MINE)
        {
            StartCoroutine("MineToCliff");
        }
        else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
        {
            StartCoroutine("DownToPlatform");
        }
        else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_TRAP_DOOR_OPENED))
        {
            StartCoroutine("DownToMine");
        }
        else
        {
            StartCoroutine("AboveTrapDoor");
        }
    }

    IEnumerator GameIntro()
    {
        // The wind layer is kept alive across scene loads with DontDestroyOnLoad, so it can still
        // be stopped after ChangeScene below.
        WELVEREX_AudioLayer transitionWind1 = WELVEREX_AudioManager.CreateAudioLayer(wind2DAudioClip, null, WELVEREX_AUDIO_CHANNEL.SOUNDFX);
        DontDestroyOnLoad(transitionWind1.gameObject);
        transitionWind1.Play(0.25f, 0f, false, 0f).FadeIn(10f);

        introCamera.enabled = true;
        introSkydomCamera.enabled = true;
        // The player camera is switched off while the intro cameras take their pose from index 2,
        // so both location arrays need at least three entries.
        Engine.GetPlayerCamera().GetComponent<Camera>().enabled = false;
        cloudMeshRenderer.enabled = true;
        introCamera.transform.position = introCameraLocation[2].transform.position;
        introCamera.transform.rotation = introCameraLocation[2].transform.rotation;
        introSkydomCamera.transform.position = introSkydomCameraLocation[2].transform.position;
        introSkydomCamera.transform.rotation = introSkydomCameraLocation[2].transform.rotation;

        yield return new WaitForSeconds(6);

        transitionWind1.Stop(10f, true);
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.INTRO, false);
    }

    IEnumerator MineToCliff()
    {
        // Moves the elevator's parent to the marker, so the elevator clip plays from that spot.
        elevator.transform.parent.position = elevatorPositionTrapDoor.position;
        elevator.transform.parent.Rotate(elevatorPositionTrapDoor.rotation.eulerAngles);

        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccCliffFromMine);

        elevatorAudioSource.clip = elevatorDownAudioClip;
        elevatorAudioSource.Play();

        // Played with the true flag, unlike the same clip in DownToMine.
        AnimationManager.PlayAnimation(elevator, elevatorDownToMineAnimation, true);

        // The scene changes 0.1 s before the clip ends, so a 5 s clip switches at 4.9 s.
        yield return new WaitForSeconds(
            elevator.GetComponent<Animation>()[elevatorDownToMineAnimation].length - 0.1f);

        Engine.SetActiveCamera(Engine.GetPlayerCamera());

        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.CLIFF_ELEVATOR_BIN, true);

        yield return null;
    }

    IEnumerator DownToMine()
    {
        elevator.transform.parent.position = elevatorPositionTrapDoor.position;
        elevator.transform.parent.Rotate(elevatorPositionTrapDoor.rotation.eulerAngles);

        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccMine);

        elevatorAudioSource.clip = elevatorDownAudioClip;
        elevatorAudioSource.Play();

        AnimationManager.PlayAnimation(elevator, elevatorDownToMineAnimation);

        yield return new WaitForSeconds(
            elevator.GetComponent<Animation>()[elevatorDownToMineAnimation].length - 0.1f);

        Engine.SetActiveCamera(Engine.GetPlayerCamera());

        Engine.GetSceneManager().ChangeScene(SCENE.MINE, LOCATION.MINE_FROM_DESERT, true);

        yield return null;
    }

    IEnumerator AboveTrapDoor()
    {
        elevator.transform.parent.position = elevatorPositionTrapDoor.position;
        elevator.transform.parent.Rotate(elevatorPositionTrapDoor.rotation.eulerAngles);

        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccAboveTrapDoor);

        elevatorAudioSource.clip = elevatorDownAudioClip;
        elevatorAudioSource.Play();

        AnimationManager.PlayAnimation(elevator, elevatorDownToPlatfromAnimation);

        yield return new WaitForSeconds(
            elevator.GetComponent<Animation>()[elevatorDownToPlatfromAnimation].length);

        // This ride stays in the desert, so the mask closes, the character is unparented and touch
        // is re-enabled. DownToPlatform ends the same way, starting from the platform marker.
        Engine.GetCameraManager().CinematicMaskClose();
        Engine.GetCharacterMotor().ParentingDisable();
        Engine.SetActiveCamera(Engine.GetPlayerCamera());
        Engine.SetTouchEnabled(true);

        yield return null;
    }

    IEnumerator DownToPlatform()
    {
        elevator.transform.parent.position = elevatorPositionPlatform.position;
        elevator.transform.parent.Rotate(elevatorPositionPlatform.rotation.eulerAngles);

        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccPlatform);

        elevatorAudioSource.clip = elevatorDownAudioClip;
        elevatorAudioSource.Play();

        AnimationManager.PlayAnimation(elevator, elevatorDownToPlatfromAnimation);

        yield return new WaitForSeconds(
            elevator.GetComponent<Animation>()[elevatorDownToPlatfromAnimation].length);

        Engine.GetCameraManager().CinematicMaskClose();
        Engine.GetCharacterMotor().ParentingDisable();
        Engine.SetActiveCamera(Engine.GetPlayerCamera());
        Engine.SetTouchEnabled(true);

        yield return null;
    }
}
