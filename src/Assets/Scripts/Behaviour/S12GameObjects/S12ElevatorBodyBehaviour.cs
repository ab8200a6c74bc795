using UnityEngine;
using Brisatec.Settings;
using Brisatec.UI;

/// <summary>
/// the behaviour of the elevator body (made with empty game object, there is no mesh here, but it move according to the animator o the object 
/// s12i-elevator that contains the mesh and the animator. This script takes charge of the behaviour when tapping in the basket to go to the desert, 
/// and also, it has the afect of moving its own colliders after the slides (all three sides that has the colliders needs to kkep in place to the same 
/// behaivour)
/// </summary>
[AddComponentMenu("Behaviours/S12-Cliff/S12ElevatorBodyBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12ElevatorBodyBehaviour : InteractiveObjectBehaviour
{
	public Collider locationChangeElevatorCollider;

	public AudioSource elevatorAudioSource;
	public AudioClip elevatorMoveAudioClip;

	const string elevatorSlideAnimation = "elevator-slide";
	/// <summary>
	/// Half speed makes each slide take twice as long as its clip.
	/// </summary>
	const float elevatorSlideAnimationSpeed = 0.5f;

	bool examineToggleChap1 = false;
	bool examineToggleChap2 = false;

	MultipleActionsData elevatorBodyMultipleActionsData;
	bool behaveIsDone = true;

	void Start()
	{
		elevatorBodyMultipleActionsData = new MultipleActionsData(new MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(UIImageType.ElevatorPushActionPanelButton), () => MoveElevator(), true));

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
		{
			// This restores the saved pool position on load by jumping the slide to its last
			// frame, so the body and its colliders start where the save left them.
			AnimationManager.SetAnimationToEndFrame(this.gameObject, elevatorSlideAnimation);
		}
	}

	public override void Behave()
	{
		if (behaveIsDone)
		{
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			ShowActionOptions();
		}
	}

	void ShowActionOptions()
	{
		Engine.OpenMultipleActionsPanel(elevatorBodyMultipleActionsData);
		behaveIsDone = true;
	}

	void MoveElevator()
	{
		StartCoroutine(MoveElevatorCoroutine());
	}

	public System.Collections.IEnumerator MoveElevatorCoroutine()
	{
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_STATE_UP))
		{
			// The elevator (bin and pool location) are down in chapter 1 and 2 at the beginning so the chapter 1 dialog (or any other that could be used after) should be a warning
			// Chapter 1 and 2 special dialog that will happen only once. So the dialogs here are toggled
			if (LevelManager.CurrentLevel == LEVEL.LEVEL_1)
			{
				if (examineToggleChap1)
				{
					Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BODY_1");
				}
				else
				{
					// Touch stays off for the whole cinematic, about 8 s (5 + 1 + 2).
					Engine.SetTouchEnabled(false);
					Engine.GetCameraManager().CinematicMaskOpen();

					Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BODY_CHAP1_1");
					yield return new WaitForSeconds(5f);
					Engine.GetDialogBallon().Hide();
					yield return new WaitForSeconds(1f);
					Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BODY_CHAP1_2");
					yield return new WaitForSeconds(2f);
					Engine.GetCameraManager().CinematicMaskClose();
					Engine.SetTouchEnabled(true);
				}
				// The toggle flips on every tap, so in chapter 1 the cinematic plays on odd taps
				// and the short examine on even taps.
				examineToggleChap1 = !examineToggleChap1;
			}
			if (LevelManager.CurrentLevel == LEVEL.LEVEL_2)
			{
				if (examineToggleChap2)
				{
					Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BODY_1");
				}
				else
				{
					Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BODY_CHAP2");
				}
				examineToggleChap2 = !examineToggleChap2;
			}
		}
		else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_BREAK_1_UNLOCKED) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_BREAK_2_UNLOCKED))
		{
			//change elevator location
			if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
			{
				elevatorAudioSource.clip = elevatorMoveAudioClip;
				elevatorAudioSource.Play();
				AnimationManager.PlayAnimation(this.gameObject, elevatorSlideAnimation, elevatorSlideAnimationSpeed);
				// The wait is the clip length divided by the speed, so a 2 s slide at 0.5 speed
				// waits 4 s. The position flag only changes once the slide has finished.
				yield return new WaitForSeconds(this.GetComponent<Animation>()[elevatorSlideAnimation].length / elevatorSlideAnimationSpeed);
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION);
			}
			else
			{
				elevatorAudioSource.clip = elevatorMoveAudioClip;
				elevatorAudioSource.Play();
				AnimationManager.PlayAnimation(this.gameObject, elevatorSlideAnimation, true, elevatorSlideAnimationSpeed);
				yield return new WaitForSeconds(this.GetComponent<Animation>()[elevatorSlideAnimation].length / elevatorSlideAnimationSpeed);
				Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION);
			}
			// This collider is enabled after a slide in either direction.
			locationChangeElevatorCollider.enabled = true;
			// Saving happens after the flag update, so the stored position matches the finished
			// slide.
			IOManager.SaveGame();
		}
		else
		{
			Engine.GetDialogBallon().PopGenericExamine("D12_ELEVATOR_BODY");
		}
		behaveIsDone = true;
		yield return null;
	}
}
