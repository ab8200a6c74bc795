/*
 * Opens or closes one of two trash-bin doors and keeps its state in a saved per-door flag. Start
 * maps the door enum to its flag and snaps the open clip to its end frame if the flag is set. A
 * tap runs SequentialBehave under the behaveIsDone guard with touch off. Opening plays the camera,
 * sound, clip and an examine line; closing plays the open clip with its extra argument set and
 * clears the flag.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12TrashBinDoorBehaviour")]
public class S12TrashBinDoorBehaviour : InteractiveObjectBehaviour {

	public enum TRASH_BIN_DOOR {
		door_1 = 1,
		door_2 = 2
	}

	public TRASH_BIN_DOOR trashBinDoor;
	public CinematicCameraController cccBin;
	public AudioSource binDoorAudioSource;
	public AudioClip doorOpenAudioClip;
	public AudioClip doorCloseAudioClip;
	public AudioClip takeBallAudioClip;

	private const float openedRotationX = -90f;
	private const float closedRotationX = 15.43f;

	/// <summary>
	/// Set only in Start from trashBinDoor; any value other than door_1 or door_2 leaves the enum
	/// default.
	/// </summary>
	private FLAG_STATE_ID flagStateID;

	private bool behaveIsDone = true;

	void Start () {
		switch (trashBinDoor) {
		case TRASH_BIN_DOOR.door_1:
			flagStateID = FLAG_STATE_ID.S12_TRASH_BIN_DOOR_1_OPENED;
			break;
		case TRASH_BIN_DOOR.door_2:
			flagStateID = FLAG_STATE_ID.S12_TRASH_BIN_DOOR_2_OPENED;
			break;
		}
		if (Engine.GetGameObjectsState().GetState(flagStateID)){
			AnimationManager.SetAnimationToEndFrame(gameObject, "garbage-bin-door-open");
		}
	}
	
	public override void Behave(){
		// Further taps are ignored until SequentialBehave sets this back at its end.
		if(behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(SequentialBehave());
		}
	}

	IEnumerator SequentialBehave () {
		if (!Engine.GetGameObjectsState().GetState(flagStateID)){ // open
			Engine.GetCameraManager().CinematicMaskOpen();
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccBin);
			yield return new WaitForSeconds(1f);

			binDoorAudioSource.clip = doorOpenAudioClip;
			binDoorAudioSource.Play();
			AnimationManager.PlayAnimation(gameObject, "garbage-bin-door-open");

			// From the start of opening, 1 + 1.5 + 2.5 = 5 s pass before the flag is set and the
			// examine line shows.
			yield return new WaitForSeconds(1.5f);

			yield return new WaitForSeconds(2.5f);
			Engine.GetGameObjectsState().SetState(flagStateID);
			Engine.GetDialogBallon().PopGenericExamine("D12_BIN_EXAMINE");
			Engine.GetCameraManager().CinematicMaskClose();
		}else{ // close
			binDoorAudioSource.clip = doorCloseAudioClip;
			binDoorAudioSource.Play();
			AnimationManager.PlayAnimation(gameObject, "garbage-bin-door-open", true);
			Engine.GetGameObjectsState().UnsetState(flagStateID);
			// The object needs an Animation component with this clip, whose length sets the close
			// wait.
			yield return new WaitForSeconds(GetComponent<Animation>()["garbage-bin-door-open"].length);
		}
		// Both branches save and release touch and the guard.
		IOManager.SaveGame();
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
	}
}
