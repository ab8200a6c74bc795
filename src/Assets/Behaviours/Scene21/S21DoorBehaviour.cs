/*
 * Sends the player from the village to the magic room. A cinematic camera move toward the door
 * plays while music is stopped, then every magic room location flag is cleared and the one
 * matching magicRoomLocation is set before the scene changes. Touch is turned off when the door is
 * tapped and is not turned back on here.
 */
using UnityEngine;
using System.Collections;
using Brisatec;

/**
 * Es el comportamiento de la puerta
 */
[AddComponentMenu("Behaviours/S21-Village/S21DoorBehaviour")]
public class S21DoorBehaviour : InteractiveObjectBehaviour {

	/// <summary>
	/// Values start at 1, so a field left at 0 matches no case below and no location flag is set.
	/// </summary>
	public enum MAGIC_ROOM_LOCATION{BRIDGE = 1, FOREST = 2, PUZZLE_COTROLLERS = 3, BRIDGE_CONTROLLER = 4};
	public MAGIC_ROOM_LOCATION magicRoomLocation;
	public CinematicCameraController cccToDoor;


	public override void Behave() {
		Engine.SetTouchEnabled(false);
		StartCoroutine(GoToDoor());
	}



	private IEnumerator GoToDoor() {
		// The stop takes the camera duration plus one second, for example 4 seconds for a 3 second
		// camera move.
		WELVEREX_MusicManager.StopAllMusic(cccToDoor.duration + 1f);
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccToDoor);
		// Waits half a second less than the camera move, for example 2.5 seconds for a 3 second
		// move.
		yield return new WaitForSeconds(cccToDoor.duration - 0.5f);
		// All seven flags are cleared, including the second and tree locations that no case here
		// sets, so earlier locations are not left behind.
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_FOREST_LOCATION_1);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_FOREST_LOCATION_2);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_PUZZLE_CONTROLLER_LOCATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_CONTROLLER_LOCATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_TREE_LOCATION);
		switch(magicRoomLocation) {
		case MAGIC_ROOM_LOCATION.BRIDGE:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1);
			break;
		case MAGIC_ROOM_LOCATION.BRIDGE_CONTROLLER:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_BRIDGE_CONTROLLER_LOCATION);
			break;
		case MAGIC_ROOM_LOCATION.FOREST:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_FOREST_LOCATION_1);
			break;
		case MAGIC_ROOM_LOCATION.PUZZLE_COTROLLERS:
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_PUZZLE_CONTROLLER_LOCATION);
			break;
		}
		Engine.GetSceneManager().ChangeScene(SCENE.MAGIC_ROOM, LOCATION.DEFAULT_LOCATION, true);
	}
}
