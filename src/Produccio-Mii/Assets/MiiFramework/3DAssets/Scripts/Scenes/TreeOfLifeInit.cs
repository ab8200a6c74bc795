/*
 * Runs the opening of the game. The camera is placed at the intro cinematic's first location, the
 * GAME_INTRO flag is set, and a cinematic that can't be fast-forwarded plays with two lightning
 * effects. Lightning fires 5 s after the cinematic starts and again 7 s later, at 12 s. Then the
 * mask closes, touch is enabled and the first tutorial part starts.
 */
using UnityEngine;
using System.Collections;

public class TreeOfLifeInit : InteractiveObjectBehaviour
{
	public CinematicCameraController cccIntro;
	public LightingFX lightingFX;
	public AnimationClip lightingAnimationClip;

	public override void Behave()
	{
		Engine.GetSceneManager().PreventFadeOut();
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		StartCoroutine(GameIntro());
	}

	IEnumerator GameIntro()
	{
		yield return Engine.GetCameraManager().Locate (cccIntro.cameraLocations[0].location);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.GAME_INTRO);
		yield return new WaitForEndOfFrame(); //espero al estado
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{CinematicParam.FastForwardDisabled});
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntro);

		Engine.GetCameraManager().FadeOut();

		yield return new WaitForSeconds(5);
		lightingFX.lighting();

		yield return new WaitForSeconds(7);
		lightingFX.lighting();

		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
        
        Brisatec.TutorialSystem.Tutorial.StartTutorialPart1();
	}
}
