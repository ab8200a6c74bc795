/*
 * Leaves the temple for the desert ruins through a camera move and a walk, then changes scene with
 * no player input in between.
 */
using UnityEngine;
using System.Collections;

public class S33ExitToRuins : InteractiveObjectBehaviour
{
    public CinematicCameraController cccExitToRuins;
    public CharacterMotionController pathExitToRuins;

    public override void Behave()
    {
        Engine.SetTouchEnabled(false);
        StartCoroutine(Exit());
    }

    private IEnumerator Exit()
    {
        Engine.SetTouchEnabled(false);
		Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccExitToRuins);
        Engine.GetCharacterMotor().Move(pathExitToRuins);
        // The scene change begins half a second before the camera ends; with a 4-second cinematic
        // it fires at 3.5 seconds.
        yield return new WaitForSeconds(cccExitToRuins.duration - 0.5f);
        Engine.GetSceneManager().ChangeScene(SCENE.DESERT_RUINS, LOCATION.DEFAULT_LOCATION, true);
    }
}
