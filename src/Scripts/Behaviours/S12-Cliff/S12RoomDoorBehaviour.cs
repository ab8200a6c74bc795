/*
 * A tap plays background music, opens the mask, runs the enter-room camera and changes to the ROOM
 * scene one second before that camera's total duration ends. The guard is not reset here, so later
 * taps on this instance are ignored.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12RoomDoorBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12RoomDoorBehaviour : InteractiveObjectBehaviour {

	bool behaveIsDone = true;

	public CinematicCameraController cccEnterRoom;

	public override void Behave(){
		if (behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(SequentialBehave());
		}
	}

	IEnumerator SequentialBehave(){
		WELVEREX_MusicManager.PlayBackgroundMusic();
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccEnterRoom);
		// With a total of 3 s the scene changes at 2 s.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration()-1f);
		Engine.GetSceneManager().ChangeScene(SCENE.ROOM, LOCATION.DEFAULT_LOCATION, true);
	}

}
