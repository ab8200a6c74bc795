/*
 * Runs exterior cutaway shots of the smokestack pipe and the siphon stopper by opening a camera
 * viewport band at the screen centre, playing the action and closing the band again. Two
 * LerpAnimation components added in Start drive the viewport x and width. While either is
 * animating, Update copies their values into all three camera rects. Start also hides the cameras
 * and poses the cable from the saved rain-generator index flag, and the lever script runs
 * MovePipeCinematic after changing that flag.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13RainGeneratorExtBehaviour")]
public class S13RainGeneratorExtBehaviour : MonoBehaviour {

    public Camera extCameraSmokestack;
    public Camera extCameraUnderwater;
    public Camera skydomCamera;

    public ParticleSystem smokePS;
    public GameObject cableObject;

    public AnimationClip calbeAnimationClip_1;
    public AnimationClip calbeAnimationClip_2;

    public S14ShiphonBehaviour siphonBehaviour;

    /// <summary>
    /// Created in Start, so Update and both cinematics need Start to have run.
    /// </summary>
    private LerpAnimation cameraLerpAnim_X;
    private LerpAnimation cameraLerpAnim_W;
    public float fadeDuration = 0.5f;

    #region MONOBEHAVIOUR
    void Start() {

        cameraLerpAnim_X = base.gameObject.AddComponent<LerpAnimation>();
        cameraLerpAnim_W = base.gameObject.AddComponent<LerpAnimation>();

        extCameraSmokestack.enabled = false;
        extCameraUnderwater.enabled = false;
        skydomCamera.enabled = false;

        LocateIndex();

        extCameraSmokestack.rect = new Rect(0.5f, 0.0f, 0.01f, 1.0f);
        extCameraUnderwater.rect = new Rect(0.5f, 0.0f, 0.01f, 1.0f);
        skydomCamera.rect = new Rect(0.5f, 0.0f, 0.01f, 1.0f);

    }
    #endregion MONOBEHAVIOUR
    private void LocateIndex() {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1)) {
            // Index 1 is the end frame of the first cable clip, index 2 its first frame and index
            // 3 the end frame of the second clip, the poses MovePipeCinematic leaves behind.
            AnimationManager.SetAnimationToEndFrame(cableObject, calbeAnimationClip_1.name);
        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2)) {
            AnimationManager.SetAnimationToFirstFrame(cableObject, calbeAnimationClip_1.name);
        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3)) {
            AnimationManager.SetAnimationToEndFrame(cableObject, calbeAnimationClip_2.name);
        }
    }

    #region SHIPHON_EXT

    public IEnumerator OpenStopper() {
        yield return StartCoroutine(StopperCinematic(true));
    }

    public IEnumerator CloseStopper() {
        yield return StartCoroutine(StopperCinematic(false));
    }

    private IEnumerator StopperCinematic(bool open) {

        // The viewport is set to zero width and a frame passes before the camera is enabled, so it
        // starts with an empty band.
        extCameraUnderwater.rect = new Rect(0.5f, 0.0f, 0.0f, 1.0f);
        yield return new WaitForEndOfFrame();

        extCameraUnderwater.enabled = true;
        yield return new WaitForSeconds(fadeInCameras());

        if (open) {
            // The siphon call returns the seconds to wait for its own animation.
            yield return new WaitForSeconds(siphonBehaviour.OpenStopper());
        } else {
            yield return new WaitForSeconds(siphonBehaviour.CloseStopper());
        }

         yield return new WaitForSeconds(fadeOutCameras());
        extCameraUnderwater.enabled = false;
    }
     #endregion SHIPHON_EXT

    #region RAIN_GENERATOR_EXT

    private float fadeInCameras() {
       
        // Grows the band from x 0.5 and width 0 to x 0.3 and width 0.4, a strip from 0.3 to 0.7
        // centred on screen; returning fadeDuration lets callers wait exactly the fade.
        cameraLerpAnim_X.SmoothStep(0.5f, 0.3f, fadeDuration);
        cameraLerpAnim_W.SmoothStep(0.0f, 0.4f, fadeDuration);

        return fadeDuration;
    }

    private float fadeOutCameras() {
        // Shrinks the band back to x 0.5 and width 0 over the same duration.
        cameraLerpAnim_X.SmoothStep(0.5f, fadeDuration);
        cameraLerpAnim_W.SmoothStep(0.0f, fadeDuration);

        return fadeDuration;
    }

    public IEnumerator MovePipeCinematic(int animationIndex) {

       
        // Smoke is started only while the engine is running.
        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_STOPED))
        {
            if (!smokePS.isPlaying)
            {
                smokePS.Play();
            }
        }

        extCameraSmokestack.rect = new Rect(0.5f, 0.0f, 0.0f, 1.0f);
        skydomCamera.rect = new Rect(0.5f, 0.0f, 0.0f, 1.0f);
        yield return new WaitForEndOfFrame();

        skydomCamera.enabled = true;
        extCameraSmokestack.enabled = true;
        yield return new WaitForSeconds(fadeInCameras());

        // 1 and 2 play the first cable clip plainly and with the true flag, and 3 and 4 do the
        // same with the second clip; any other value plays nothing but still fades in and out.
        switch (animationIndex) {
            case 1:
                AnimationManager.PlayAnimation(cableObject, calbeAnimationClip_1.name);               
                yield return new WaitForSeconds(calbeAnimationClip_1.length);
                break;
            case 2:
                AnimationManager.PlayAnimation(cableObject, calbeAnimationClip_1.name, true);
                yield return new WaitForSeconds(calbeAnimationClip_1.length);
                break;
            case 3:
                AnimationManager.PlayAnimation(cableObject, calbeAnimationClip_2.name);
                yield return new WaitForSeconds(calbeAnimationClip_2.length);
                break;
            case 4:
                AnimationManager.PlayAnimation(cableObject, calbeAnimationClip_2.name, true);
                yield return new WaitForSeconds(calbeAnimationClip_2.length);
                break;
        }

        yield return new WaitForSeconds(fadeOutCameras());
        skydomCamera.enabled = false;
        extCameraSmokestack.enabled = false;

    }
    #endregion

    #region SMATERINO
    void Update() {
        // All three rects are written whether or not each camera is enabled, so every camera
        // shares one band.
        if (cameraLerpAnim_X.isAnimate || cameraLerpAnim_W.isAnimate) {
            extCameraSmokestack.rect = new Rect(cameraLerpAnim_X.currentValue, 0.0f, cameraLerpAnim_W.currentValue, 1.0f);
            extCameraUnderwater.rect = new Rect(cameraLerpAnim_X.currentValue, 0.0f, cameraLerpAnim_W.currentValue, 1.0f);
            skydomCamera.rect = new Rect(cameraLerpAnim_X.currentValue, 0.0f, cameraLerpAnim_W.currentValue, 1.0f);
        } 
    }
    #endregion SMATERINO
}
