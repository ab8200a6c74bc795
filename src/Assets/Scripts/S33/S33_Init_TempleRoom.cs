/*
 * Sets up the temple room on entry: it sets the fog density and the player camera, then picks one
 * of three intros by the previous scene. Arriving from the desert ruins or the desert horn, the
 * camera is first placed at the first point of the matching cinematic, then that cinematic and a
 * character walk run together. Any other arrival plays looping music and the default cinematic.
 * Every path enables touch and closes the cinematic mask only after the cinematic's duration has
 * passed.
 */
using UnityEngine;
using System.Collections;

public class S33_Init_TempleRoom : InteractiveObjectBehaviour
{
    public CinematicCameraController cccIntro;
    public CinematicCameraController cccDefault;
    public CinematicCameraController cccFromSecretPassage;

    public CharacterMotionController pathIntro;
    public CharacterMotionController pathFromSecretPassage;

    public override void Behave()
    {
        RenderSettings.fogDensity = 0.2f;
        Engine.SetActiveCamera(Engine.GetPlayerCamera());

        // Any previous scene other than these two falls through to the default intro, including a
        // first load.
        if (Engine.GetSceneManager().GetPrevScene() == SCENE.DESERT_RUINS)
            StartCoroutine(FromDesertRuins());
        else if (Engine.GetSceneManager().GetPrevScene() == SCENE.DESERT_HORN)
            StartCoroutine(FromDesertHorn());
        else
            StartCoroutine(Default());
    }

    //------------------------------------------------------

    private IEnumerator Default()
    {
        WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.RELICS_LOOP, 0.5f, 0, 0, true, true).FadeIn(5f);
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccDefault);
        yield return new WaitForSeconds(cccDefault.duration);

        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
    }

    //------------------------------------------------------

    private IEnumerator FromDesertRuins()
    {
        Engine.GetCameraManager().CinematicMaskOpen();
        // The coroutine waits until the camera reaches the cinematic's first location before the
        // cinematic and the character's path start.
        yield return StartCoroutine(Engine.GetCameraManager().Locate(cccIntro.cameraLocations[0].location));
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntro);
        Engine.GetCharacterMotor().Move(pathIntro);
        yield return new WaitForSeconds(cccIntro.duration);

        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
    }

    //------------------------------------------------------

    private IEnumerator FromDesertHorn()
    {
        Engine.GetCameraManager().CinematicMaskOpen();
        // The desert horn arrival uses the secret-passage cinematic and path.
        yield return StartCoroutine(Engine.GetCameraManager().Locate(cccFromSecretPassage.cameraLocations[0].location));
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccFromSecretPassage);
        Engine.GetCharacterMotor().Move(pathFromSecretPassage);
        yield return new WaitForSeconds(cccFromSecretPassage.duration);

        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
    }
}
