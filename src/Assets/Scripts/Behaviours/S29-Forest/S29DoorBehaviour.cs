/*
 * A single tap on the door starts a cutscene. It clears the S24 location flags so that only the
 * second forest location is set, plays the cave camera move and then loads the magic room scene.
 */
using System.Collections;
using Brisatec.U3D;
using UnityEngine;

// Level 29: Forest
[AddComponentMenu("Behaviours/S29-Forest/S29DoorBehaviour")]
public class S29DoorBehaviour : InteractiveObjectBehaviour{
	public CinematicCameraController cccCave;

	private bool behaveIsDone = true;

	public override void Behave(){
		if (behaveIsDone) {	
			behaveIsDone = false;
			Engine.SetTouchEnabled(false);
			StartCoroutine(GoToMagicRoom());
		}
	}

	private IEnumerator GoToMagicRoom(){
		Engine.GetCameraManager().CinematicMaskOpen();

		// Of the S24 location flags touched here, only S24_FOREST_LOCATION_2 is left set.
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_FOREST_LOCATION_1);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_CONTROLLER_LOCATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_CONTROLLER_LOCATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_TREE_LOCATION);
		
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_FOREST_LOCATION_2);

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccCave);

		// Changes scene one second before the cave camera animation ends; a duration under 1 gives
		// a negative wait, which finishes on the next frame.
		yield return new WaitForSeconds(cccCave.duration - 1);
		WELVEREX_MusicManager.ResetMusicTimer();
		Engine.GetSceneManager().ChangeScene(SCENE.MAGIC_ROOM, LOCATION.DEFAULT_LOCATION, true);
	}
}
