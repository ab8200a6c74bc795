/*
 * Starts the cave scene: it resets the light switch, clears the organ-position flag and plays an
 * elevator cinematic with the character parented to the elevator. Arriving from the room plays the
 * descent animation with sound and waits for its length. Any other arrival snaps the elevator to
 * its end frame and waits for the camera cinematic instead. Both paths unparent the character,
 * switch to the player camera and enable touch.
 */
using UnityEngine;
using System.Collections;

public class CaveInit : InteractiveObjectBehaviour
{
	[SerializeField]
	private CinematicCameraController cinematicCameraController;

	[SerializeField]
	private GameObject elevator;
	[SerializeField]
	private Transform characterParenting;

	[SerializeField]
	private AudioSource elevatorAudioSource;
	[SerializeField]
	private AudioClip elevatorDownAudioClip;

	[SerializeField]
	private S15LightSwitchBehaviour m_LightSwitchBehaviour;

	public override void Behave()
	{
		m_LightSwitchBehaviour.Init();
		// With this flag cleared, the elevator ride up does not fade and relocate the character
		// unless the organ is reached again.
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_CHARACTER_ORGAN_POSITION);
		if (Engine.GetSceneManager().GetCurrentLocation() == LOCATION.CAVE_FROM_ROOM)
		{
			StartCoroutine(ElevatorDownFromRoom());
		}
		else
		{
			StartCoroutine(DefaultSequence());
		}
	}

	// Coroutine
	private IEnumerator DefaultSequence()
	{
		Engine.GetCharacterMotor().ParentingEnable(characterParenting);
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cinematicCameraController);

		// Jumping to the end frame leaves the elevator at the bottom without playing the descent.
		AnimationManager.SetAnimationToEndFrame(elevator, "elevator_down");

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		Engine.GetCharacterMotor().ParentingDisable();
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(true);

		Engine.GetCameraManager().CinematicMaskClose();
	}

	// Coroutine
	private IEnumerator ElevatorDownFromRoom()
	{
		WELVEREX_MusicManager.StopAllMusic(10f);

		Engine.GetCharacterMotor().ParentingEnable(characterParenting);
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cinematicCameraController);

		elevatorAudioSource.clip = elevatorDownAudioClip;
		elevatorAudioSource.Play();
		AnimationManager.PlayAnimation(elevator, "elevator_down");
		yield return new WaitForSeconds(elevator.GetComponent<Animation>()["elevator_down"].length);
		Engine.GetCharacterMotor().ParentingDisable();
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(true);

		Engine.GetCameraManager().CinematicMaskClose();
	}
}
