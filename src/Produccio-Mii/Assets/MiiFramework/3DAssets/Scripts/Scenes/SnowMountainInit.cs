/*
 * Sets up the snow mountain on entry with touch off and the scene fade-out held back, then picks
 * one intro. A missing sweater overrides every other case: the player rides the cable car in and
 * sees the cold cinematic and dialog line, then the visit flags are saved and the car returns to
 * the mountain valley. Otherwise the previous scene selects the cable car arrival, the cart
 * arrival from the volcano, or DefaultInit. DefaultInit places the camera, runs its own fade-out
 * and plays the default cinematic.
 */
using UnityEngine;
using System.Collections;

public class SnowMountainInit : InteractiveObjectBehaviour
{
	public Color dynamicAmbientLight;

	public CinematicCameraController cccDefaultIntro;
	public CinematicCameraController cccCold;

	public S26CableCarBehaviour cableCarBehaviour;
	public S26CartBehaviour cartBehaviour;

	public ColliderEnableBehaviour defaultColliderEneble;
	public ColliderEnableBehaviour volcanoColliderEneble;

	public override void Behave()
	{
		Engine.GetSceneManager().PreventFadeOut();

		RenderSettings.ambientLight = dynamicAmbientLight;
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(false);

		// The default collider setup always runs, and the volcano setup is added on top of it only
		// for arrivals from the volcano.
		defaultColliderEneble.Behave();

		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_SWEATER_DRESSED))
		{
			StartCoroutine(NoSweaterIntro());
		}
		else if(Engine.GetSceneManager().GetPrevScene() == SCENE.MOUNTAIN_VALLEY || Engine.GetSceneManager().GetPrevScene() == SCENE.VILLAGE)
		{
			StartCoroutine(cableCarBehaviour.ComeFromMountainValley());
		}
		else if(Engine.GetSceneManager().GetPrevScene() == SCENE.VOLCANO)
		{
			volcanoColliderEneble.Behave();

			StartCoroutine(cartBehaviour.ComeFromVolcano());
		}
		else
		{
			StartCoroutine(DefaultInit());
		}
	}

	IEnumerator NoSweaterIntro()
	{
		// The cold sequence starts only after the cable car arrival coroutine has fully finished.
		yield return StartCoroutine(this.cableCarBehaviour.ComeFromMountainValley());

		Engine.SetTouchEnabled(false);

		Engine.GetCameraManager().CinematicMaskOpen ();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccCold);

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		Engine.GetDialogBallon().Pop("D26_COLD", false);

		yield return new WaitForSeconds(5);

		Engine.GetDialogBallon().Hide ();

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S26_SNOW_MOUNTAIN_VISITED);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_CONVERSATION_COLD_APPEAR);
		IOManager.SaveGame();

		this.cableCarBehaviour.GoToMountainValley();
	}

	IEnumerator DefaultInit()
	{
		// The camera is placed at the cinematic's first location before the fade, because Behave
		// held back the scene's own fade-out.
		yield return StartCoroutine(Engine.GetCameraManager().Locate (cccDefaultIntro.cameraLocations[0].location));

		Engine.GetCameraManager().FadeOut();

		Engine.GetCameraManager().CinematicMaskOpen ();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccDefaultIntro);

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
	}
}
