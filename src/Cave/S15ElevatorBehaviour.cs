/*
 * Offers an elevator-up button when the elevator is touched, and when that button is chosen, rides
 * the character up to the room scene. Start builds the one-button panel data, whose callback
 * starts GoToRoom, so Behave relies on Start having run. If the character is at the organ,
 * GoToRoom fades to black, moves the character onto the elevator and fades back in. The ride plays
 * the descent clip in reverse and changes scene halfway through it.
 */
using UnityEngine;
using Brisatec.UI;
using System.Collections.Generic;
using System.Collections;

[AddComponentMenu("Behaviours/S15-Cave/S15ElevatorBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S15ElevatorBehaviour : InteractiveObjectBehaviour
{
    #region Private Vars

	// Cinematic camera
	public CinematicCameraController cccExit;
	// Path
	public CharacterMotionController elevatorPath;
	// Parenting location
	public Transform characterParenting;
	// Audio
	public AudioSource elevatorAudioSource;
	public AudioClip elevatorUpAudioClip;

	// Multiple action data
	MultipleActionsData elevatorConversationDataMultipleActionsData;	
	// Do once the interaction
	private bool behaveIsDone = true;

    #endregion

	#region Start
	void Start()
	{
        elevatorConversationDataMultipleActionsData = new MultipleActionsData(new MultipleActionsData.ButtonData[]
            {
				new MultipleActionsData.ButtonData(Brisatec.Settings.UIImageType.ElevatorUpActionPanelButton.GetSprite(), () => { StartCoroutine(GoToRoom()); }, false)
            });   
	}		
    #endregion

    #region Public
    public override void Behave()
	{
		if(behaveIsDone == true)
		{
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			ShowElevatorActionOptions();
		}
	}
    #endregion

    #region Implementation

    #region Conversation related methods
    void ShowElevatorActionOptions()
    {
        Engine.OpenMultipleActionsPanel(elevatorConversationDataMultipleActionsData);
        // The guard resets as soon as the panel opens, so a later touch can reopen the panel.
        // Touch is not re-enabled here.
        behaveIsDone = true;
    }
    #endregion

	#region Coroutines
	// Coroutine 1
	IEnumerator GoToRoom()
	{		
		// Music...
		WELVEREX_MusicManager.PlayBackgroundMusic();

		Engine.GetCameraManager().CinematicMaskOpen();
		// Check flag
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_CHARACTER_ORGAN_POSITION))
		{
			// The wait uses FadeInBlack's returned duration, so the relocation happens only once
			// the screen is black.
			yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
			Engine.GetCharacterMotor().Locate(characterParenting);
			Engine.GetCharacterMotor().ParentingEnable(characterParenting);
			yield return new WaitForSeconds(0.2f);
			Engine.GetCameraManager().FadeOutBlack();
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
		}
		// Parenting is enabled on both branches, so the character rides with the elevator whether
		// or not it was relocated.
		Engine.GetCharacterMotor().ParentingEnable(characterParenting);
		elevatorAudioSource.clip = elevatorUpAudioClip;
		elevatorAudioSource.Play();
		AnimationManager.PlayAnimation(gameObject, "elevator_down",true); // In reverse
		// The scene changes at half the clip length, so a 6 s animation switches at 3 s.
		yield return new WaitForSeconds(gameObject.GetComponent<Animation>()["elevator_down"].length / 2);
		Engine.GetSceneManager().ChangeScene(SCENE.ROOM, LOCATION.ROOM_TRAP_DOOR, true);
	}
	#endregion

    #endregion
}
