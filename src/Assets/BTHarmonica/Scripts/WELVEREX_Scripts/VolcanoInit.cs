/*
 * Sets up the volcano scene when Behave runs. A saved flag picks frozen or lava lighting and the
 * matching music. The previous scene picks the entrance: the cart's arrival from the snow
 * mountain, a walk in from the volcano cave, or the default cinematic. Both intro coroutines here
 * end by enabling touch and closing the cinematic mask, except when the default intro hands over
 * to the inner-being cinematic.
 */
using UnityEngine;

public class VolcanoInit : InteractiveObjectBehaviour
{
	/// <summary>
	/// Values passed to AdditiveSceneManager.SetState by Froze and Lava.
	/// </summary>
	public static class SceneLightingState
	{
		public static int Lava = 0;
		public static int Frozen = 1;
	};
	
	public Color dynamicAmbientLight;
	public CinematicCameraController cccIntroDefault;
	public CinematicCameraController cccIntroCave;
	public CharacterMotionController pathIntroCave;
	public S27CartBehaviour cartBehaviour;
	public S27InnerBeingVehicleBehaviour callInnerBeing;
	public WELVEREX_AudioLayer lavaAudioLayer;
	public WELVEREX_ForegroundAlgorithmicMusic algorithmicMusic;
	
	public override void Behave ()  
	{	
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_04Volcano);
		
		SceneManager sceneManager = Engine.GetSceneManager ();
		// Fade-out is suppressed here; both intro coroutines in this class call FadeOutBlack
		// themselves.
		sceneManager.PreventFadeOut ();
		
		RenderSettings.ambientLight = dynamicAmbientLight;
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S23_VOLCANO_HEART_FROZEN))
		{
			Froze();
			algorithmicMusic.Play(1f);
		}
		else
		{
			Lava();
			lavaAudioLayer.Play(1.0f).FadeIn(2f);
		}

		Engine.SetActiveCamera(Engine.GetPlayerCamera());

		// The previous scene is read again for each test, so it must not change between these
		// checks.
		if(sceneManager.GetPrevScene() == SCENE.SNOW_MOUNTAIN)
		{
			StartCoroutine(cartBehaviour.ComeFromSnowMountain());
		} 
		else if(sceneManager.GetPrevScene() == SCENE.VOLCANO_CAVE)
		{
			StartCoroutine(ComeFromVolcanoCaveIntro());
		}
		else
		{
			StartCoroutine(DefaultIntro());
		}
	}

	private void Froze()
	{
		WELVEREX.FX.AdditiveScenes.AdditiveSceneManager.SetState(VolcanoInit.SceneLightingState.Frozen);
	}

	private void Lava()
	{
		WELVEREX.FX.AdditiveScenes.AdditiveSceneManager.SetState(VolcanoInit.SceneLightingState.Lava);
	}
	
	private System.Collections.IEnumerator ComeFromVolcanoCaveIntro()
	{
		Engine.GetCharacterMotor().Move(pathIntroCave);	
		// The character walks the intro path while the camera is placed at the cave cinematic's
		// first location; the fade from black waits until that placement finishes.
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccIntroCave.cameraLocations[0].location));
		Engine.GetCameraManager().FadeOutBlack();
		
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntroCave);
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
	
	private System.Collections.IEnumerator DefaultIntro()
	{
		Engine.GetCameraManager().FadeOutBlack();
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntroDefault);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		
		// When the inner-being call has already started, its cinematic is started and touch and
		// mask are not restored in this branch.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S27_CALL_INNER_BEING_STARTED))
		{
			callInnerBeing.StartCinematic();
		}
		else
		{
			Engine.SetTouchEnabled(true);
			Engine.GetCameraManager().CinematicMaskClose();			
		}
	}
}
