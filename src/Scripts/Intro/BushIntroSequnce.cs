/*
 * Plays a timed intro cutscene: a fly passes, a bush wakes up, walks two paths while the camera
 * follows, and pops a dialog line before the game moves to the cliff scene. Start prepares the
 * music and camera, then one coroutine drives every step with fixed waits, so changing any wait
 * shifts all the steps after it.
 */
using UnityEngine;
using System.Collections;

public class BushIntroSequence : MonoBehaviour
{
    // Intro
    public ComicCameraManager comicCamera;
    public GameObject bush;
    public GameObject bushEyes;
    public Transform bushDialoguePivot;
    public GameObject fly;
    public Camera _camera;
    public AnimationClip fly1;
    public AnimationClip bushShake;
    public AnimationClip bushIdle;
    public AnimationClip bushEyesOpen;
    public CharacterMotor bushCharacterMotor;
    /// <summary>
    /// Sequence reads entries 0 and 1, so at least two paths are needed.
    /// </summary>
    public CharacterMotionController[] bushPath;
    public AudioSource bushWakeAudioSource;

    private void Start()
    {
        Engine.GetCameraManager().CinematicMaskClose();
        WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER2_JO_INTRO, 0.8f, 1f, 1f, false, false);

        // Reset Camera
        comicCamera.SetZoom(5.0f);
        comicCamera.SetPosition(new Vector3(-10.0f, 2.6f, 0.0f));

        StartCoroutine(Sequence());
    }

    private IEnumerator Sequence()
    {
        yield return new WaitForSeconds(0.5f);

        // Bush
        AnimationManager.PlayAnimation(fly, fly1.name);
        yield return new WaitForSeconds(6.0f);
        comicCamera.SetZoom(2.0f);
        yield return new WaitForSeconds(3.0f);        
        comicCamera.MoveCamera(new Vector3(-1.6f, 2.6f, 0.0f), 5.0f);
        yield return new WaitForSeconds(6.0f);
        bushWakeAudioSource.Play();
        AnimationManager.PlayAnimation(bush, bushShake.name);
        AnimationManager.PlayAnimation(bushEyes, bushEyesOpen.name);
        yield return new WaitForSeconds(2.0f);

        // Start bush random idle
        bush.GetComponent<Animation>()[bushIdle.name].wrapMode = WrapMode.Loop;
        bush.GetComponent<Animation>().CrossFade(bushIdle.name);

        // Remove fly
        DestroyObject(fly);

       yield return new WaitForSeconds(2.0f);

        // Move Bush to rock
        yield return new WaitForSeconds(bushCharacterMotor.Move(bushPath[0]));

        // Move Bush to ball
        float pathDuration = bushCharacterMotor.Move(bushPath[1]);
        // The camera pan and zoom take the same pathDuration, so both finish together with the
        // walk.
        comicCamera.MoveCamera(new Vector3(0.0f, 2.6f, 0.0f), pathDuration);
        comicCamera.ZoomCamera(5.0f, pathDuration);
        yield return new WaitForSeconds(pathDuration + 2.0f);

        // Close eyes
        bush.GetComponent<Animation>().Stop();
        AnimationManager.PlayAnimation(bushEyes, bushEyesOpen.name, true, 2.0f);

        yield return new WaitForSeconds(3.0f);

        // Setup Balloon
        Engine.GetDialogBallon().AutoHideDisable();
        // Auto-hide was disabled just above so the balloon does not hide on its own during the
        // final 3-second wait.
        Engine.GetDialogBallon().Pop("DC2_BUSH", bushDialoguePivot, _camera, false);

        yield return new WaitForSeconds(3.0f);

        // Leave intro scene
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_BUSH_INTRO);
        Engine.GetTaskManager().AddTask(TASK.LEVEL2_WAKE_UP_JO);
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, true);
    }
}
