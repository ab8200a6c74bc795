/*
 * Runs the desert horn ending as one timed coroutine. The flying boat arrives with a cinematic and
 * its animation, then a black fade moves the camera and the character to the landing spot. The
 * boat glides between two landing points, the character boards and is parented to the boat, and
 * the boat departs toward the horizon before the Tree of Life scene loads. StartIntro uses the
 * TransformLerpAnimation cached in Start, so it must run after Start. Fixed waits match the lerp
 * durations passed with them.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S34-Desert Horn/S34FlyingBoatBehaviour")]
public class S34FlyingBoatBehaviour : MonoBehaviour
{
    public AutoRotate propellerAutoRotate;
    public AnimationClip flyingBoatAnimationClip;
    public CinematicCameraController cccFlyingBoatArrival;
    public CinematicCameraController cccFlyingBoatDeparture;
    public Transform cameraLandingLocation;
    public Transform miiLandingLocation;
    public Transform miiBoatLocation;
    public Transform[] boatLandingLocations;
    public Transform boatHorizonLocation;
    public AudioClip transitionMusic;

    private TransformLerpAnimation transformLerpAnimation;

    private void Start()
    {
        transformLerpAnimation = GetComponent<TransformLerpAnimation>();
    }

    public IEnumerator StartIntro()
    {
        WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter04_HornPuzzle);
        WELVEREX_MusicManager.PlayForegroundMusic(transitionMusic, 0.8f, 1f, 6f, false, true);
        

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccFlyingBoatArrival);
        propellerAutoRotate.StartRotating();
        yield return new WaitForSeconds(2f);

        AnimationManager.PlayAnimation(gameObject, flyingBoatAnimationClip.name);
        // Stops waiting one second before the clip ends, so the one-second fade to black runs over
        // the clip's last second. The animation is then stopped while the screen is black.
        yield return new WaitForSeconds(flyingBoatAnimationClip.length - 1.0f);
        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(1.0f));
        AnimationManager.StopAnimation(gameObject);

        yield return StartCoroutine(Engine.GetCameraManager().Locate(cameraLandingLocation));
        Engine.GetCharacterMotor().Locate(miiLandingLocation);
        yield return new WaitForSeconds(0.3f);

        // The boat is snapped to the first landing point while the screen is black, then slides to
        // the second over 8 s, matching the 8 s wait.
        Locate(boatLandingLocations[0]);
        propellerAutoRotate.speed = 10;
        yield return new WaitForSeconds(Engine.GetCameraManager().FadeOut(1.0f));
        transformLerpAnimation.Lerp(boatLandingLocations[0], boatLandingLocations[1], 8.0f);
        yield return new WaitForSeconds(8f);
        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(1f));
        Engine.GetCharacterMotor().Locate(miiBoatLocation);
        Engine.GetCharacterMotor().ParentingEnable(miiBoatLocation);
        propellerAutoRotate.speed = 500;
        yield return new WaitForSeconds(0.5f);
        // This fade-out's duration is not awaited; only 0.5 s passes, so the horizon lerp starts
        // while the screen is still clearing.
        Engine.GetCameraManager().FadeOut(1f);
        yield return new WaitForSeconds(0.5f);

        transformLerpAnimation.Lerp(boatHorizonLocation, 15.0f);
        yield return new WaitForSeconds(1f);

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccFlyingBoatDeparture);
        // The 1 s, 13 s and fade waits add up to the 15 s horizon lerp if the fade returns its 1
        // s, so the scene changes about when the boat reaches the horizon.
        yield return new WaitForSeconds(13f);
        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(1f));
        Engine.GetSceneManager().ChangeScene(SCENE.TREE_OF_LIFE, LOCATION.DEFAULT_LOCATION, false);
    }

    private void Locate(Transform location)
    {
        transform.position = location.position;
        transform.rotation = location.rotation;
    }
}
