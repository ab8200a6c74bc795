/*
 * Ends the chapter when the sofa is used: touch is disabled, the cinematic mask opens, a camera
 * animation plays while the character walks two paths 2.5 s apart, then after 8 s the screen fades
 * to black, two achievements are reported and the next level loads. While the camera animation
 * plays, Update copies its rotation onto the player camera every frame.
 */
using UnityEngine;
using WELVEREX.MindPalace;
using System.Collections;

[AddComponentMenu ("Behaviours/S51-Mind Palace/S51SofaBehaviour")]
public class S51SofaBehaviour : InteractiveObjectBehaviour {

	public CharacterMotionController pathSofa1;
	public CharacterMotionController pathSofa2;
	public Animation cameraAnimation;

	//To start interacting with the object.
	public override void Behave(){
		Engine.SetTouchEnabled(false);

		StartCoroutine(GoToSofa());
	}

	private IEnumerator GoToSofa(){

		Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);
		Engine.GetCameraManager().DisableCameraLookAt(); 
		

		cameraAnimation.Play();
		Engine.GetCharacterMotor().Move(pathSofa1);

		yield return new WaitForSeconds(2.5f);

		Engine.GetCharacterMotor().Move(pathSofa2);

		yield return new WaitForSeconds(8f);


		// Waits for the time Fade returns, so the next level loads only after the fade finishes.
		float fadeOut = Engine.GetCameraManager().Fade(1f, 4f, Color.black);
		yield return new WaitForSeconds(fadeOut);

		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.INNER_BEING);
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CHAPTER_3_COMPLETED);
		Engine.GetTaskManager().NextLevel();
	}
	
	void Update(){
		if(cameraAnimation.isPlaying){
			Engine.GetPlayerCamera().transform.rotation = cameraAnimation.transform.rotation;
		}
	}
}
