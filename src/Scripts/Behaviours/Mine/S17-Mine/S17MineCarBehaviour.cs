/*
 * Runs the mine cart ride to and from the bridge. Start builds a one-button action panel. Behave
 * opens it only when the cart is at location 4 and not on the magnet, and otherwise shows a dialog
 * line. The button starts RailToBridgeCoroutine, which walks the character through the back door
 * into the cart, parents the character and camera to the cart, plays the ride and changes to the
 * bridge scene. RailFromBridge is public and plays the return clip with the character parented.
 * BackDoorOpen and BackDoorClose return clip lengths so coroutines can wait on them.
 */
#region USING_DIRECTIVES

using System.Collections;

using Brisatec;
using Brisatec.Settings;
using Brisatec.UI;

using UnityEngine;

#endregion

[AddComponentMenu("Behaviours/S17-Mine/S17MineCarBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S17MineCarBehaviour : InteractiveObjectBehaviour
{
    #region FIELDS

    public Camera mineCarCamera;
    
    public S17ElevatorBasketBehaviour elevatorBehaviour;
    public Transform characterParenting;
    public AnimationClip carToBridgeAnimationClip;
    public AnimationClip carFromBridgeAnimationClip;
    
    public GameObject backDoor;
    public AnimationClip backDoorOpenAnimationClip;

    public CinematicCameraController cccToBridge;
    public CharacterMotionController pathElevatorToCar1;
    public CharacterMotionController pathElevatorToCar1_5;
    public CharacterMotionController pathElevatorToCar2;

    public Transform cameraParentPivot;
    public Transform cameraLookAtParentPivot;

    public AudioSource cartAudio;
    public AudioClip cartToBridgeAudioClip;
    public AudioClip cartFromBridgeAudioClip;

    public AudioClip toTheDumpMusicClip;

    private const float mineCarAnimationSpeed = 1.0f;

    /// <summary>
    /// Built once in Start; ShowActionOptions opens it on every qualifying use.
    /// </summary>
    private MultipleActionsData mineCarMultipleActionsData;

    /// <summary>
    /// Cleared when the panel opens and restored immediately in ShowActionOptions, then set again
    /// at the end of RailToBridgeCoroutine.
    /// </summary>
    private bool behaveIsDone = true;

    #endregion

    #region PROTECTED_METHODS

    private void Start()
    {
        mineCarMultipleActionsData = new MultipleActionsData(
            new MultipleActionsData.ButtonData[]
            {
                new MultipleActionsData.ButtonData(
                    BrisatecExtensions.GetSprite(UIImageType.RideCartActionPanelButton),
                    GoToBridgeDialogueAction,
                    false)
            });
    }
    #endregion

    #region PUBLIC_METHODS

    private void GoToBridgeDialogueAction()
    {
        // Switches back to the player camera and unlocks it before the scripted walk, and keeps
        // touch blocked for the whole ride.
        Engine.SetActiveCamera(Engine.GetPlayerCamera());
        Engine.UnlockGameplayCamera();
        Engine.SetTouchEnabled(false);
        StartCoroutine(RailToBridgeCoroutine());
    }
    private void ShowActionOptions()
    {
        Engine.OpenMultipleActionsPanel(mineCarMultipleActionsData);

        behaveIsDone = true;

    }

    public override void Behave()
    {
        if (behaveIsDone)
        {
            if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_LOCATION_4) &&
                !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_CAR_ON_MAGNET))
            {
                Engine.SetTouchEnabled(false);
                behaveIsDone = false;
                ShowActionOptions();
            }
            else
            {
                // Neither touch nor the guard is changed here, so the cart can be tapped again
                // right away.
                Engine.GetDialogBallon().Pop("D17_CAR");
            }
        }
    }

    /// <summary>
    /// Returns the clip length so a coroutine can yield exactly that long.
    /// </summary>
    public float BackDoorOpen()
    {
        AnimationManager.PlayAnimation(
            backDoor,
            backDoorOpenAnimationClip.name);

        return backDoorOpenAnimationClip.length;
    }

    /// <summary>
    /// Plays the same clip as BackDoorOpen, but with the true flag; both return the same length.
    /// </summary>
    public float BackDoorClose()
    {
        AnimationManager.PlayAnimation(
            backDoor,
            backDoorOpenAnimationClip.name,
            true);

        return backDoorOpenAnimationClip.length;
    }

    private void RailToBridge()
    {
        StartCoroutine(RailToBridgeCoroutine());
    }

    public IEnumerator RailToBridgeCoroutine()
    {
        WELVEREX_MusicManager.StopAllMusic(4f);
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccToBridge);

        // The achievement is reported only on level 2, while the dump music below plays on every
        // level except level 1.
        if(LevelManager.CurrentLevel == LEVEL.LEVEL_2)
        {
            WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.GO_TO_DUMP);
        }

        // Each Move returns the walk's duration, so the walk, door opening, second walk and door
        // closing run strictly one after another.
        yield return new WaitForSeconds(
            Engine.GetCharacterMotor().Move(pathElevatorToCar1_5));

        yield return new WaitForSeconds(BackDoorOpen());

        yield return new WaitForSeconds(
            Engine.GetCharacterMotor().Move(pathElevatorToCar2));

        yield return new WaitForSeconds(BackDoorClose());

        yield return new WaitForSeconds(1);

        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        // The character and camera are parented to the cart pivots before the cart clip starts, so
        // both ride along with it.
        Engine.GetCameraManager().ParentingEnable(cameraParentPivot, cameraLookAtParentPivot);
        if (LevelManager.CurrentLevel != LEVEL.LEVEL_1)
            WELVEREX_MusicManager.PlayForegroundMusic(toTheDumpMusicClip, 1f);


        cartAudio.clip = cartToBridgeAudioClip;
        cartAudio.Play();

        AnimationManager.PlayAnimation(
            gameObject,
            carToBridgeAnimationClip.name,
            mineCarAnimationSpeed);

        // Waits the scaled clip length minus 0.7 s (9.3 s for a 10 s clip at speed 1), then waits
        // the duration FadeInBlack returns before the scene changes.
        yield return new WaitForSeconds(carToBridgeAnimationClip.length / mineCarAnimationSpeed - 0.7f);
           
        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        Engine.GetCameraManager().EnablePlayerCamera();
        Engine.GetSceneManager().ChangeScene(SCENE.BRIDGE, LOCATION.BRIDGE_FROM_MINE, false);

        // Set only after ChangeScene has been called.
        behaveIsDone = true;
    }

    public IEnumerator RailFromBridge()
    {
        Engine.GetCharacterMotor().ParentingEnable(characterParenting);

        AnimationManager.PlayAnimation(
            gameObject,
            carFromBridgeAnimationClip.name,
            true,
            mineCarAnimationSpeed);

        // The cart sound starts 0.5 s into the return clip. The next wait subtracts that 0.5 s, so
        // the two waits together equal the whole scaled clip (8 s for an 8 s clip) before the
        // character is unparented.
        yield return new WaitForSeconds(0.5f);
        cartAudio.clip = cartFromBridgeAudioClip;
        cartAudio.Play();
        
        yield return new WaitForSeconds(carFromBridgeAnimationClip.length / mineCarAnimationSpeed - 0.5f);

        Engine.GetCharacterMotor().ParentingDisable();
    }
    #endregion
}
