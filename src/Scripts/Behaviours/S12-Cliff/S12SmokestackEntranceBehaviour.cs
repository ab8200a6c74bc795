/*
 * A tap plays background music, opens the mask, runs the smokestack camera and, one second before
 * that camera's total duration ends, changes to the SMOKESTACK scene at the location for arriving
 * from the cliff. The guard is not reset here, so later taps are ignored.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12SmokestackEntranceBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12SmokestackEntranceBehaviour : InteractiveObjectBehaviour {

	private bool behaveIsDone = true;

	public CinematicCameraController cccSmokestack;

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
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccSmokestack);
		// With a total of 4 s the scene changes at 3 s.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration()-1f);
		ChangeScene();
	}

	private void ChangeScene () {
		Engine.GetSceneManager().ChangeScene(SCENE.SMOKESTACK, LOCATION.SMOKESTACK_FROM_CLIFF, true);
	}
}
