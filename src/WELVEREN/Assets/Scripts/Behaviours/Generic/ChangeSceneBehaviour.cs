/*
 * Disables input and, if enabled, starts the destination scene's background music. It can also
 * play a cinematic camera move with the mask open. It then asks the scene manager to load the
 * scene at the given location, with saving as configured.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneBehaviour : InteractiveObjectBehaviour {

    public SCENE scene;
    public LOCATION location;
    public CinematicCameraController ccc;
    public bool enableSaveGame = true;
    public bool playBackgroundMusic = true;

    public override void Behave() {
        Engine.SetTouchEnabled(false);
        StartCoroutine(GoToScene());
    }

    private IEnumerator GoToScene() {
        if (playBackgroundMusic) {
            WELVEREX_MusicManager.PlayBackgroundMusic(scene);
        }

        if (ccc != null) {
            Engine.GetCameraManager().CinematicMaskOpen();
            Engine.GetCameraManager().StartCinematicCameraAnimation(ccc);
            // The wait is half a second shorter than the camera move, so the scene change begins
            // before the move finishes.
            yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration() - 0.5f);
        }
        Engine.GetSceneManager().ChangeScene(scene, location, enableSaveGame);
    }
}
