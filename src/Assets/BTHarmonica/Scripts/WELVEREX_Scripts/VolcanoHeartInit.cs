/*
 * Sets up the volcano heart scene when Behave runs: additive lighting state 0, an analytics
 * progress event, the ambient colour, a locked inventory and the player camera, then the intro
 * cinematic. Touch input is turned back on and the cinematic mask closed only once the cinematic's
 * reported total duration has passed.
 */
using UnityEngine;

public class VolcanoHeartInit : InteractiveObjectBehaviour
{
	public Color dynamicAmbientLight;
	public CinematicCameraController cccIntro;

	public override void Behave ()  
	{	
		WELVEREX.FX.AdditiveScenes.AdditiveSceneManager.SetState(0);
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_05VolcanoHeart);
		
		RenderSettings.ambientLight = dynamicAmbientLight;
		Engine.GetInventory ().LockInventory ();
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		StartCoroutine(DefaultIntro());
	}
	
	private System.Collections.IEnumerator DefaultIntro()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntro);
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
