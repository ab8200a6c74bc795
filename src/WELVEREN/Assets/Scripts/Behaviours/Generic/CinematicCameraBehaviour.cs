/*
 * Plays a cinematic camera animation, passing cccIgnores to the camera manager. Input stays
 * disabled and the mask stays open for the animation's total duration; afterwards input is
 * restored and the mask closes. Fast-forward is begun before the wait and ended after it. A second
 * trigger during the sequence is ignored through behaveIsDone.
 */
using UnityEngine;
using System.Collections;

[System.Obsolete("CinematicCameraBehaviour is obsolete. Use ChangePlayerCameraLocationBehaviour instead.")]
[AddComponentMenu("Behaviours/Generic/CinematicCameraBehaviour")]
public class CinematicCameraBehaviour : InteractiveObjectBehaviour {

    public CinematicCameraController cinematicCameraController;
    public CINEMTATIC_CAMERA_CONTROLLER_IGNORES cccIgnores;

    private bool behaveIsDone = true;

    public override void Behave() {
        if (behaveIsDone) {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }

    private IEnumerator SequentialBehave() {

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cinematicCameraController, cccIgnores);

		FastForwardManager.BeginFastForward();
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		FastForwardManager.EndFastForward();

        EndSequence();
    }

    private void EndSequence() {
        Engine.SetTouchEnabled(true);
        behaveIsDone = true;
        Engine.GetCameraManager().CinematicMaskClose();
    }
}
