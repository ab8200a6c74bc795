/*
 * Sets up the underwater scene on entry. It chooses murky or clear linear fog from the pond-dirty
 * flag and starts the underwater projection. It then runs the shiphon drain sequence if the
 * drain-cinematic flag is set, and otherwise plays an intro. DefaultIntro picks one of two
 * cinematics from the worm and fish-hint flags. When the cinematic's total duration has passed, it
 * gives control back to the player camera and turns touch input on.
 */
using UnityEngine;
using System.Collections;

public class UnderwaterInit : InteractiveObjectBehaviour
{
	public CinematicCameraController cccInit;
	public CinematicCameraController cccLove;

	// Dirtines
	public Color dirtyFogColor;
	public Color cleanFogColor;
	public GameObject dirtGameObject;
	public ParticleSystem dirtPS;
	// Shiphon behaviour
	public S14ShiphonBehaviour shiphonBehaviour;

	// Behaviour
	public override void Behave()
	{
		// Prevents from the fadeOut in SceneManager since we change the scene in the middle
		Engine.GetSceneManager().PreventFadeOut();

		// Change fog
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_DIRTY))
		{
			RenderSettings.fogColor = dirtyFogColor;
			// With linear fog running from -10 to 25, a point at distance 0 already has a fog
			// factor of 25/35, about 0.71. The clean range of 0 to 30 gives full visibility at the
			// camera.
			RenderSettings.fogStartDistance = -10f;
			RenderSettings.fogEndDistance = 25f;
			dirtGameObject.SetActive(true);
			dirtPS.Play();
		}
		else
		{
			RenderSettings.fogColor = cleanFogColor;
			RenderSettings.fogStartDistance = 0f;
			RenderSettings.fogEndDistance = 30f;
			dirtGameObject.SetActive(false);
		}

		RenderSettings.fogMode = FogMode.Linear;

		// Underwater projection
		Engine.GetUnderwaterFX().StartUnderwaterProjection();

		// Check drainmode
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S14_DRAIN_POND_CINEMATIC_MODE))
		{
			// DrainPond does its own fade out and ends with a scene change, so neither the intro
			// nor the touch re-enable runs on this path.
			StartCoroutine(shiphonBehaviour.DrainPond());
		}
		else
		{
			StartCoroutine(DefaultIntro());
		}
	}

	// Coroutine default introduction
	private System.Collections.IEnumerator DefaultIntro()
	{
		Engine.GetCameraManager().FadeOut();
		// Cinematic open
		Engine.GetCameraManager().CinematicMaskOpen();

		// testing love wise
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S14_WORM_USED) == true && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S14_FISH_TAKEN_HINT) == false)
		{
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccLove);
		}
		else
		{
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);
		}

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(true);
	}
}
