/*
 * Handles entry into the mountain valley. It activates the player camera, clears
 * S25_CREATURE_APPEARED, reports progress to analytics and picks an intro from the previous scene.
 * Arrivals from the village or the snow mountain are handed to the cable car coroutines, and any
 * other origin gets the default cinematic, which ends by closing the mask and enabling touch.
 */
using UnityEngine;
using System.Collections;

public class MountainValleyInit : InteractiveObjectBehaviour
{
    public CinematicCameraController cccIntroDefault;

    public S25CableCarBehaviour cableCarBehaviour;

    public override void Behave()
    {
        Engine.SetActiveCamera(Engine.GetPlayerCamera());

        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S25_CREATURE_APPEARED);
        WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_03MountainValley);

        if (Engine.GetSceneManager().GetPrevScene() == SCENE.VILLAGE)
        {
            StartCoroutine(cableCarBehaviour.ComeFromVillage());
        }
        else if (Engine.GetSceneManager().GetPrevScene() == SCENE.SNOW_MOUNTAIN)
        {
            StartCoroutine(cableCarBehaviour.ComeFromSnowMountain());
        }
        else
        {
            StartCoroutine(DefaultIntro());
        }

        // The save runs right after the intro coroutine is started, not after it finishes.
        IOManager.SaveGame();
    }

    IEnumerator DefaultIntro()
    {
        Engine.GetCameraManager().CinematicMaskOpen();

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntroDefault);

        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

        Engine.GetCameraManager().CinematicMaskClose();

        Engine.SetTouchEnabled(true);
    }
}
