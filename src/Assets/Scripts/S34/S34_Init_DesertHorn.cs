/*
 * Sets up the desert horn scene on entry. It calls PreventFadeOut on the scene manager and
 * performs its own FadeOut later, makes the player camera active, and runs one of two intros.
 * Arriving from the temple room, the camera is first moved to the cinematic's first location, and
 * the character walks its path during the cinematic. Any other arrival plays looping music and the
 * default cinematic. Both intros wait 0.1 s before fading out and enable touch and close the mask
 * after the cinematic's duration.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S34-Desert Horn/S34_Init_DesertHorn")]
public class S34_Init_DesertHorn : InteractiveObjectBehaviour
{
    public CinematicCameraController cccDefault;
    public CinematicCameraController cccFromTemple;

    public CharacterMotionController pathFromTemple;

    public override void Behave()
    {
        Engine.GetSceneManager().PreventFadeOut();

        Engine.SetActiveCamera(Engine.GetPlayerCamera());

        if (Engine.GetSceneManager().GetPrevScene() == SCENE.TEMPLE_ROOM)
        {
            StartCoroutine(FromTemple());
        }
        else
        {
            StartCoroutine(Default());
        }
    }

    //------------------------------------------------------

    private IEnumerator Default()
    {
        WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.RELICS_LOOP, 0.5f, 0, 0, true, true).FadeIn(5f);

        yield return new WaitForSeconds(0.1f);
        Engine.GetCameraManager().FadeOut();
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccDefault);
        yield return new WaitForSeconds(cccDefault.duration);

        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
    }

    //------------------------------------------------------

    private IEnumerator FromTemple()
    {
        yield return StartCoroutine(Engine.GetCameraManager().Locate(cccFromTemple.cameraLocations[0].location));

        yield return new WaitForSeconds(0.1f);

        Engine.GetCameraManager().FadeOut();
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCharacterMotor().Move(pathFromTemple);
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccFromTemple);
        yield return new WaitForSeconds(cccFromTemple.duration);

        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
    }
}
