/*
 * Sets up the beach scene when it is entered. Behave applies lighting and fog colours, makes the
 * player camera active and hides the cave water renderer. It shows or hides the constellation
 * according to the bubble-puzzle flag. It then picks one of two intro coroutines by the previous
 * scene. Both intros clear the planetarium flag, open the cinematic mask, fade in, play a camera
 * animation, and give touch back only when that animation's total duration has passed.
 */
using UnityEngine;
using System.Collections;


/**
 * Beach scene Initialization behaviour
 */
public class BeachInit : InteractiveObjectBehaviour {	
	public CinematicCameraController cccInit;
	public CinematicCameraController cccFromVillage;
	public CharacterMotionController pathFromVilage;
	
	public Color ambientLightColor;
	public Color defaultFogColor;
	public FadeMeshFX constellationFadeFX;
	
	public WaterOptimisation caveWaterOptimisation;

	public override void Behave(){
		
		// The automatic fade is held back here, so each intro coroutine calls FadeOut itself once
		// the camera is in place.
		Engine.GetSceneManager().PreventFadeOut();
		
		RenderSettings.ambientLight = ambientLightColor;
		RenderSettings.fogColor = defaultFogColor;
		
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		
		caveWaterOptimisation.HideMeshRenderer();
		
		// The constellation is set instantly, not faded, so its state is settled before the first
		// frame is shown.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE)){
			constellationFadeFX.ShowInstantly();
		}
		else {
			constellationFadeFX.HideInstantly();
		}
		
		// Only arrival from the village gets the walking intro; every other previous scene gets
		// the default one.
		if(Engine.GetSceneManager().GetPrevScene() == SCENE.VILLAGE){
			StartCoroutine(FromVillageIntro());
		}
		else {
			StartCoroutine (DefaultIntro());
		}
	}
		
	IEnumerator DefaultIntro(){
		
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S22_PlANETARIUM_MODE);
		Engine.GetCameraManager().CinematicMaskOpen();	
		// The camera is moved to the first location of cccInit before the fade, so the first
		// visible frame already matches the animation's start.
		yield return  StartCoroutine(Engine.GetCameraManager().Locate(cccInit.cameraLocations[0].location));
		yield return new WaitForEndOfFrame();
		
		Engine.GetCameraManager().FadeOut();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
	
	IEnumerator FromVillageIntro(){
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S22_PlANETARIUM_MODE);
		Engine.GetCameraManager().CinematicMaskOpen();	
		yield return new WaitForEndOfFrame();
		
		Engine.GetCameraManager().FadeOut();
		// No Locate call is made here, and the character walks pathFromVilage while the camera
		// animation runs.
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccFromVillage);
		Engine.GetCharacterMotor().Move(pathFromVilage);
		

		// Touch stays disabled for the whole duration the camera manager reports, so the walk
		// can't be interrupted.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
