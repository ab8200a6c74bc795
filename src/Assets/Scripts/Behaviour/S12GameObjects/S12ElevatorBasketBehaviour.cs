/*
 * Runs the cliff's basket lift. Start builds a one-button action panel whose button starts
 * GoDownCoroutine, and sets the basket animation to its end frame, hiding the object outside level
 * 2. Behave opens that panel only while the lift-up flag is set. GoDownCoroutine uses state flags
 * to choose between an examine message and the full descent, which ends by loading the desert
 * scene. ElevatorUp and ElevatorDown play the same clip with and without the extra flag, and the
 * door coroutines do the same with one door clip.
 */
using UnityEngine;
using Brisatec.Settings;
using Brisatec.UI;

/// <summary>
/// used for managing the interactions of the basket (enter into the bin,) where it is the mini elevator that goes down or up without affcting the body
/// </summary>
[AddComponentMenu("Behaviours/S12-Cliff/S12ElevatorBasketBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12ElevatorBasketBehaviour : InteractiveObjectBehaviour
{
	public GameObject basketSystem;

	public AnimationClip elevatorDownAnimationClip;

	public AudioSource elevatorAudioSource;
	public AudioClip elevatorUpAudioClip;
	public AudioClip elevatorDownAudioClip;

	public Transform elevatorCharacterParentingPivot;

	public CinematicCameraController cccElevatorDown;
	public CharacterMotionController pathElevatorDown;

	MultipleActionsData elevatorBasketMultipleActionsData;
	/// <summary>
	/// Cleared by Behave, then set again by ShowActionOptions and at the end of GoDownCoroutine.
	/// </summary>
	bool behaveIsDone = true;

	void Start()
	{
		// Built once, so every later panel opening reuses this single button and its GoDown
		// callback.
		elevatorBasketMultipleActionsData = new MultipleActionsData(new MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(UIImageType.ElevatorDownActionPanelButton), () => GoDown()));

		if (LevelManager.CurrentLevel != LEVEL.LEVEL_2)
		{
			AnimationManager.SetAnimationToEndFrame(basketSystem, elevatorDownAnimationClip.name);	//set elevator to the top
			this.gameObject.SetActive(false);
		}
		else
		{
			if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_STATE_UP))
			{
				AnimationManager.SetAnimationToEndFrame(basketSystem, elevatorDownAnimationClip.name);  //set elevator to the top
			}
		}
	}

	void ShowActionOptions()
	{
		Engine.OpenMultipleActionsPanel(elevatorBasketMultipleActionsData);
		behaveIsDone = true;
	}

	public System.Collections.IEnumerator ElevatorDoorsOpen()
	{
		AnimationManager.PlayAnimation(this.gameObject, "elevator-doors-open");
		// Yields for the whole clip length, so a caller that yields on this coroutine resumes only
		// once the doors have finished.
		yield return new WaitForSeconds(this.GetComponent<Animation>()["elevator-doors-open"].length);
	}

	public System.Collections.IEnumerator ElevatorDoorsClose()
	{
		// Closing reuses the opening clip with the extra flag set rather than a separate clip, so
		// both take the same time.
		AnimationManager.PlayAnimation(this.gameObject, "elevator-doors-open", true);
		yield return new WaitForSeconds(this.GetComponent<Animation>()["elevator-doors-open"].length);
	}

	public System.Collections.IEnumerator ElevatorUp()
	{
		elevatorAudioSource.clip = elevatorUpAudioClip;
		elevatorAudioSource.Play();
		AnimationManager.PlayAnimation(basketSystem, elevatorDownAnimationClip.name, true);
		// The wait is read from the basket's Animation state for the shared clip name, so up and
		// down take equal time.
		yield return new WaitForSeconds(basketSystem.GetComponent<Animation>()[elevatorDownAnimationClip.name].length);
	}

	public System.Collections.IEnumerator ElevatorDown()
	{
		elevatorAudioSource.clip = elevatorDownAudioClip;
		elevatorAudioSource.Play();
		AnimationManager.PlayAnimation(basketSystem, elevatorDownAnimationClip.name);
		yield return new WaitForSeconds(basketSystem.GetComponent<Animation>()[elevatorDownAnimationClip.name].length);
	}

	public override void Behave()
	{
		if (behaveIsDone && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_STATE_UP))
		{
			behaveIsDone = false;
			ShowActionOptions();
		}
	}

	void GoDown()
	{
		StartCoroutine(GoDownCoroutine());
	}

	public System.Collections.IEnumerator GoDownCoroutine()
	{		
		// A stopped engine is checked first. The descent runs only when neither break flag is
		// unlocked; in every other case the generic basket message is shown.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_STOPED))
		{
			Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BASKET_4");
			Engine.SetTouchEnabled(true);
		}
		else if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_BREAK_1_UNLOCKED) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_BREAK_2_UNLOCKED))
		{
			Engine.SetTouchEnabled(false);
			Engine.GetCameraManager().CinematicMaskOpen();
			Engine.GetCameraManager().FadeInBlack();
			// Waits out the black fade so the camera and character moves below happen behind it.
			yield return new WaitForSeconds(Engine.GetCameraManager().GetBlackFadePanelDuration());

			Engine.GetCameraManager().StartCinematicCameraAnimation(cccElevatorDown);
			Engine.GetCharacterMotor().Move(pathElevatorDown);
			Engine.GetCameraManager().FadeOutBlack();
			yield return StartCoroutine(ElevatorDoorsOpen());

			yield return new WaitForSeconds(1.5f);
			// Parenting comes after the doors open and the pause, so the character rides the
			// basket through ElevatorDown.
			Engine.GetCharacterMotor().ParentingEnable(elevatorCharacterParentingPivot);
			yield return StartCoroutine(ElevatorDoorsClose());
			yield return StartCoroutine(ElevatorDown());

			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
			{
				Engine.GetSceneManager().ChangeScene(SCENE.DESERT, LOCATION.DEFAULT_LOCATION);
			}
			else
			{
				Engine.GetSceneManager().ChangeScene(SCENE.DESERT, LOCATION.DEFAULT_LOCATION);
			}
		}
		else
		{
			Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BASKET");
			Engine.SetTouchEnabled(true);
		}
		// Reached on every branch, so Behave can open the panel again.
		behaveIsDone = true;
		yield return null;
	}
}
