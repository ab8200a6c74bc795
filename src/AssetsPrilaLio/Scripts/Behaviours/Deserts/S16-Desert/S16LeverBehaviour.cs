/*
 * Runs the desert lever that opens or closes a trap door and keeps the door's position in the
 * saved flag state. Start snaps the lever and trap door to their final frames when the door flag
 * is set, so a reloaded scene matches the save. Behave blocks touch and starts SequentialBehave,
 * which needs the elevator pool flag; without that flag a dialog balloon pops instead. The first
 * use walks the character to the lever, and each use then toggles the door, saving the game at the
 * end. Sand effects play only while the sand-fallen flag is clear, and HideSandTexture runs
 * alongside to hide the sand meshes.
 */
#region USING_DIRECTIVES

using System.Collections;

using UnityEngine;

#endregion


[AddComponentMenu("Behaviours/S16-Desert/S16LeverBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S16LeverBehaviour : InteractiveObjectBehaviour
{
    #region FIELDS

    public GameObject trapDoor;
    public CinematicCameraController cccTrapDoor;
    public CinematicCameraController cccWalkToLever;
    public CharacterMotionController pathToLever;

    public ParticleSystem sandPS1;
    public ParticleSystem sandPS2;
    public MeshRenderer sand1;
    public MeshRenderer sand2;

    public AudioSource trapDoorAudioSource;
    public AudioClip trapDoorClearAudioClip;
    public AudioClip trapDoorSandAudioClip;

    public AudioSource leverAudioSource;

    private const string leverAnimation = "lever-push";
    private const string trapDoorAnimation = "trap-door-open";
    /// <summary>
    /// Playback speed for the trap door clip. Every wait on that clip divides its length by this
    /// value, so a 3 s clip takes 10 s.
    /// </summary>
    private const float trapDoorAnimationSpeed = 0.3f;

    /// <summary>
    /// Re-entry guard. It is false from Behave until SequentialBehave finishes, so taps during a
    /// running sequence are ignored.
    /// </summary>
    private bool behaveIsDone = true;

    #endregion

    #region PROTECTED_METHODS

    private void Start()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_TRAP_DOOR_OPENED))
        {
            AnimationManager.SetAnimationToEndFrame(gameObject, leverAnimation);
            AnimationManager.SetAnimationToEndFrame(trapDoor, trapDoorAnimation);
        }
    }

    #endregion

    #region PUBLIC_METHODS

    public override void Behave()
    {
        // Touch is disabled here and turned back on by each branch of SequentialBehave.
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }

    private IEnumerator SequentialBehave()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
        {
            // The walk to the lever runs only while the lever-position flag is clear. Move returns
            // the walk's duration, so the coroutine waits exactly that long before setting the
            // flag.
            if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_CHARACTER_LEVER_POSITION))
            {
                Engine.GetCameraManager().CinematicMaskOpen();
                Engine.GetCameraManager().StartCinematicCameraAnimation(
                    cccWalkToLever,
                    CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);

                yield return new WaitForSeconds(
                    Engine.GetCharacterMotor().Move(pathToLever));

                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S16_CHARACTER_LEVER_POSITION);
                Engine.GetCameraManager().CinematicMaskClose();
            }


            if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_TRAP_DOOR_OPENED))
            {
                leverAudioSource.Play();

                // While the sand has not fallen, the cinematic plays with particles and the sand
                // sound, and touch stays blocked until the cinematic wait below ends. Otherwise
                // the clear-door sound plays and touch returns at once.
                if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_TRAP_DOOR_SAND_FALLEN))
                {
                    Engine.GetCameraManager().CinematicMaskOpen();
                    Engine.GetCameraManager().StartCinematicCameraAnimation(cccTrapDoor);
                    sandPS1.Play();
                    sandPS2.Play();
                    trapDoorAudioSource.clip = trapDoorSandAudioClip;
                    trapDoorAudioSource.Play();
                }
                else
                {
                    trapDoorAudioSource.clip = trapDoorClearAudioClip;
                    trapDoorAudioSource.Play();
                    Engine.SetTouchEnabled(true);
                }

                AnimationManager.PlayAnimation(gameObject, leverAnimation);

                AnimationManager.PlayAnimation(
                    trapDoor,
                    trapDoorAnimation,
                    trapDoorAnimationSpeed);

                // Both flags are set before the waits, so the next use takes the closing branch
                // and the sand effects never replay.
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S16_TRAP_DOOR_OPENED);
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S16_TRAP_DOOR_SAND_FALLEN);

                // Hides the sand meshes after the full scaled door animation, running in parallel
                // with the wait below.
                StartCoroutine(HideSandTexture(
                    trapDoor.GetComponent<Animation>()[trapDoorAnimation].length / trapDoorAnimationSpeed));

                // Waits for the total cinematic duration reported by the camera manager.
                yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

                if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_TRAP_DOOR_SAND_FALLEN))
                {
                    Engine.GetCameraManager().CinematicMaskClose();
                }

                WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.DESERT_TRAPDOOR);

                Engine.GetCameraManager().CinematicMaskClose();
                Engine.SetTouchEnabled(true);
            }
            else
            {
                // Closing branch. It plays the lever and door clips with the true flag passed,
                // clears the opened flag, and waits the scaled door clip length before saving.
                Engine.SetTouchEnabled(true);
                leverAudioSource.Play();
                trapDoorAudioSource.clip = trapDoorClearAudioClip;
                trapDoorAudioSource.Play();

                AnimationManager.PlayAnimation(gameObject, leverAnimation, true);

                AnimationManager.PlayAnimation(
                    trapDoor,
                    trapDoorAnimation,
                    true,
                    trapDoorAnimationSpeed);

                Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S16_TRAP_DOOR_OPENED);

                yield return new WaitForSeconds(
                    trapDoor.GetComponent<Animation>()[trapDoorAnimation].length / trapDoorAnimationSpeed);
             }

            // Saves after either branch so the door state survives a reload; Start reads the same
            // flag.
            IOManager.SaveGame();
        }
        else
        {
            Engine.GetDialogBallon().Pop("D16_LEVER");
            Engine.SetTouchEnabled(true);
        }
        // Reached on every path, including the dialog one, so the lever can be used again.
        behaveIsDone = true;
        yield return null;
    }

    /// <summary>
    /// Runs as a separate coroutine so the sand meshes vanish only once the door clip has finished,
    /// without holding up SequentialBehave.
    /// </summary>
    private IEnumerator HideSandTexture(float duration)
    {
        yield return new WaitForSeconds(duration);

        sand1.enabled = false;
        sand2.enabled = false;
    }
    #endregion
}
