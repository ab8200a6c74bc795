/*
 * Handles the capsule vehicle. A tap gives a dialogue chosen from the relic, propeller, charge and
 * cable flags. Only when the propeller is placed, the capsule charged and the cable unplugged does
 * it start the descent cutscene. That coroutine attaches the character to capsuleLocation, swaps
 * to the intro camera, spins up the propeller through StartRotate and plays the descent clip. It
 * then either reloads the desert ruins or shows a supertitle and advances the level.
 */
using System.Collections;
using Brisatec.U3D;
using Brisatec.UI;
using UnityEngine;

[AddComponentMenu ("Behaviours/S31-Desert Relics/S31CapsuleBehaviour")]
public class S31CapsuleBehaviour : InteractiveObjectBehaviour {
	public Transform capsuleLocation;
	public Camera introCamera;

	public AnimationClip cameraOutroAnimationClip;
	public AnimationClip capsuleClimbDownTheHillAnimationClip;

	public S31CapsulePropellerBaseBehaviour capsulePropellerBase;

	public override void Behave ()
	{
		// Checks run propeller, then charge, then cable; for example, placed and charged but still
		// plugged gives D31_CAPSULE_CABLE_PLUGGED.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_PROPELLER_PLACED)){
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CHARGED)) {
				if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CABLE_PLUGGED)){
					Engine.GetDialogBallon().Pop("D31_CAPSULE_CABLE_PLUGGED");
				}
				else{
					Engine.SetTouchEnabled(false);
					StartCoroutine(ClimbDownTheHill());
				}
			} 
			else {
				Engine.GetDialogBallon().Pop("D31_CAPSULE_UNCHARGED");
			}
			
		} else {
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_RELICS_EXAMINED)){
				Engine.GetDialogBallon().Pop("D31_CAPSULE_RELICS_EXAMINED");
			}
			else{
				Engine.GetDialogBallon().Pop("D31_CAPSULE");
			}
		}
	}

	public IEnumerator ClimbDownTheHill(){
		Engine.GetCameraManager().CinematicMaskOpen();

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		// Locate and ParentingEnable tie the character to capsuleLocation; ParentingDisable undoes
		// this after the final fade to black.
		Engine.GetCharacterMotor().Locate(capsuleLocation);
		Engine.GetCharacterMotor().ParentingEnable(capsuleLocation, true);
		Engine.GetPlayerCamera().enabled = false;
		introCamera.enabled = true;

		AnimationManager.PlayAnimation(introCamera.gameObject, cameraOutroAnimationClip.name);

		yield return new WaitForSeconds(0.5f);

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
		
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CAPSULE_VEHICLE);

		// Three-second gaps stage the sequence: achievement, then propeller spin-up, then the
		// capsule descent clip.
		yield return new WaitForSeconds(3.0f);
		capsulePropellerBase.StartRotate();

		yield return new WaitForSeconds(3.0f);
		AnimationManager.PlayAnimation(gameObject, capsuleClimbDownTheHillAnimationClip.name);

		yield return new WaitForSeconds(2.0f);
		WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Relics);

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		Engine.GetCharacterMotor().ParentingDisable();
		Engine.GetPlayerCamera().enabled = true;

		// If it is the first time it is used, go back to relics
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CHAPTER_4_INTRO)) {
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_PROPELLER_PLACED);
			Engine.GetSceneManager().ChangeScene(SCENE.DESERT_RUINS, LOCATION.DEFAULT_LOCATION, false);
		}
		else{
			yield return new WaitForSeconds(0.5f);
			yield return new WaitForSeconds(SuperTitle.Show("D31_SUPER_BACK_AGAIN"));
			yield return new WaitForSeconds(1.0f);
			yield return new WaitForSeconds(SuperTitle.Hide());
			yield return new WaitForSeconds(0.5f);
			Engine.GetTaskManager().NextLevel();
		}
	}
}
