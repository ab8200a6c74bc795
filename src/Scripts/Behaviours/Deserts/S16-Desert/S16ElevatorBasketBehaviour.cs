/*
 * Offers the ride up from the desert elevator basket. Start builds a one-button action panel whose
 * callback is GoUp. Behave disables touch and opens that panel, and the button runs GoUpCoroutine.
 * The coroutine plays the elevator clip with the true flag alongside a reverse cinematic, then
 * changes to the cliff scene. It arrives at the pool or the bin location depending on the elevator
 * pool flag.
 */
#region USING_DIRECTIVES

using System.Collections;

using Brisatec;
using Brisatec.Settings;
using Brisatec.UI;
using UnityEngine;

#endregion


[AddComponentMenu("Behaviours/S16-Desert/S16ElevatorBasketBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S16ElevatorBasketBehaviour : InteractiveObjectBehaviour
{
    #region FIELDS

    public GameObject elevator;
    public Transform characterParenting;
    public CinematicCameraController cccAboveTrapDoorReverse;
    public CinematicCameraController cccPlatformReverse;
    public CinematicCameraController cccPlatformRevers_2;
    public AudioSource elevatorAudioSource;
    public AudioClip elevatorUpAudioClip;

    private const string elevatorDownToPlatfromAnimation = "elevator-down-platform";

    /// <summary>
    /// Built once in Start and reused by every Behave, so Behave relies on Start having run.
    /// </summary>
    private MultipleActionsData elevatorBasketMultipleActionsData;

    private bool behaveIsDone = true;
    #endregion

    #region PROTECTED_METHODS

    private void Start()
    {
        elevatorBasketMultipleActionsData = new MultipleActionsData(
            new MultipleActionsData.ButtonData[]
            {
                new MultipleActionsData.ButtonData(
                    BrisatecExtensions.GetSprite(UIImageType.ElevatorUpActionPanelButton),
                    GoUp,
                    false)
            });
    }

    #endregion

    #region PUBLIC_METHODS

    public override void Behave()
    {
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;

            ShowActionOptions();
        }
    }
    private void ShowActionOptions()
    {
        Engine.OpenMultipleActionsPanel(elevatorBasketMultipleActionsData);

        // The guard is restored as soon as the panel opens, so it only blocks re-entry into this
        // call, not the ride itself.
        behaveIsDone = true;
    }

    private void GoUp()
    {
        StartCoroutine(GoUpCoroutine());
    }

    public IEnumerator GoUpCoroutine()
    {
        WELVEREX_MusicManager.PlayBackgroundMusic();
        // With the pool position flag set, the ride ends at the cliff pool location; otherwise it
        // ends at the cliff bin.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
        {
            // When the character is not at the lever, the ride starts directly with the platform
            // reverse cinematic.
            if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_CHARACTER_LEVER_POSITION))
            {
                Engine.GetCharacterMotor().ParentingEnable(characterParenting);
                Engine.GetCameraManager().CinematicMaskOpen();
                elevatorAudioSource.Stop();
                elevatorAudioSource.clip = elevatorUpAudioClip;
                elevatorAudioSource.Play();

                AnimationManager.PlayAnimation(elevator, elevatorDownToPlatfromAnimation, true);
                Engine.GetCameraManager().StartCinematicCameraAnimation(cccPlatformReverse);
             
                // Each branch changes scene 0.1 s before the elevator clip ends.
                yield return new WaitForSeconds(
                    elevator.GetComponent<Animation>()[elevatorDownToPlatfromAnimation].length - 0.1f);
            }
            else
            {
                // When the character is at the lever, the screen first fades to black for the fade
                // panel's duration while the character is parented to the basket. It then fades
                // back as the second reverse cinematic plays.
                Engine.GetCameraManager().FadeInBlack();
                yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());
                Engine.GetCharacterMotor().ParentingEnable(characterParenting);

                Engine.GetCameraManager().CinematicMaskOpen();
                elevatorAudioSource.Stop();
                elevatorAudioSource.clip = elevatorUpAudioClip;
                elevatorAudioSource.Play();

                AnimationManager.PlayAnimation(elevator, elevatorDownToPlatfromAnimation, true);
                Engine.GetCameraManager().StartCinematicCameraAnimation(cccPlatformRevers_2);
                Engine.GetCameraManager().FadeOutBlack();

                yield return new WaitForSeconds(
                    elevator.GetComponent<Animation>()[elevatorDownToPlatfromAnimation].length - 0.1f);
            }

            // Cleared before leaving, so the next lever use walks the character there again.
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S16_CHARACTER_LEVER_POSITION);

            Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.CLIFF_ELEVATOR_POOL, true);
        }
        else
        {
            Engine.GetCharacterMotor().ParentingEnable(characterParenting);
			Engine.GetCameraManager().CinematicMaskOpen();
            elevatorAudioSource.Stop();
            elevatorAudioSource.clip = elevatorUpAudioClip;
            elevatorAudioSource.Play();
			
			AnimationManager.PlayAnimation(elevator, elevatorDownToPlatfromAnimation, true);
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccAboveTrapDoorReverse);
			
			yield return new WaitForSeconds(
				elevator.GetComponent<Animation>()[elevatorDownToPlatfromAnimation].length - 0.1f);
			Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.CLIFF_ELEVATOR_BIN, true);
		}
        yield return null;
    }
    #endregion
}
