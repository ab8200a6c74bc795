/*
 * Runs the bridge trap cinematics: the player-triggered drop into the fish's mouth that ends the
 * level, and the flashback version that leads into the fish stomach scene. Behave lets only the
 * first tap through, saves, and starts LastCinematic. LastCinematic awaits Part_1 (scene camera,
 * walk, camera move, fish jump camera, traps), then drops the character and picks a finale by
 * level. Each finale slows time, fades to black and advances the level. SlowMotion and Update
 * share the slow-down fields: SlowMotion sets a target, and Update eases
 * FastForwardManager.customTimeScale toward it every frame.
 */
#region Using Directives

using UnityEngine;
using System.Collections;
using Brisatec;

using Brisatec.Settings;
using Brisatec.UI;
using Brisatec.Conversation;

#endregion

[AddComponentMenu("Behaviours/S19-Dump/S19BridgeBehaviour")]
public class S19BridgeBehaviour : InteractiveObjectBehaviour
{
    #region Public Variables
    public Light dynamicLight;
    public Camera sceneCamera;
    public Transform[] sceneCameraLocation;
    public AnimationClip cameraBridgeAnimationClip;
    public AnimationClip cameraIntoFishMouthAnimationClip;
    public CinematicCameraController cccBridge1;
    public CinematicCameraController cccFishJump;
    public CharacterMotionController pathBridge1;
    public CharacterMotionController pathBridge2;
    public CharacterMotionController pathBridgeFlashBack;
    public S19BridgeTrapBehaviour[] bridgeTrapBehaviour;
    public S19CharacterFallBehaviour characterFallBehaviour;
    public S19GCFishBehaviour gcFishBehaviour;
    public AudioSource gcAudio;
	public AudioClip garbyAudioClip;

	public AudioClip wind2DAudioClip;

    #endregion

    #region Private Variables
    /// <summary>
    /// Starts true and is set false by the first Behave. Nothing in this class sets it back, so the
    /// sequence runs once per component lifetime.
    /// </summary>
    private bool behaveIsDone = true;

    /// <summary>
    /// These fields hold the state of the single running time-scale ease; a new SlowMotion call
    /// overwrites them.
    /// </summary>
    private bool slowDown = false;
    private float startValue = 0;
    private float endValue = 0;
    private float slowDownDuration = 3.0f;
    private float slowDownTimer = 0.0f;
    /// <summary>
    /// Normalized ease progress. It goes past 1 on the last frame, and SmoothStep clamps it.
    /// </summary>
    private float _x;
    #endregion

    #region Public Override Functions
    public override void Behave()
    {
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;

            // save before last cinematic/scene change
            IOManager.SaveGame(LEVEL.SETTINGS);

            StartCoroutine(LastCinematic());
        }
    }
    #endregion

    #region Private  Functions
    /// <summary>
    /// Paired with ChangeToPlayerCamera, which undoes these steps in reverse: camera off, listener
    /// released, player camera on.
    /// </summary>
    void ChangeToSceneCamera()
    {
        Engine.GetCameraManager().ParentAudioListenerToTransform(sceneCamera.transform);

        sceneCamera.enabled = true;
        Engine.GetCameraManager().DisablePlayerCamera();
    }

    void ChangeToPlayerCamera()
    {
        sceneCamera.enabled = false;
        Engine.GetCameraManager().DisableAudioListenerParenting();
        Engine.GetCameraManager().EnablePlayerCamera();
    }

    IEnumerator Part_1()
    {
        // Waits the duration FadeInBlack returns, so the camera cut and light change happen hidden
        // behind black.
        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		dynamicLight.intensity = 0.4f;
        sceneCamera.transform.position = sceneCameraLocation[0].position;
        sceneCamera.transform.rotation = sceneCameraLocation[0].rotation;
        ChangeToSceneCamera();

        // The character rides with pathBridge1 for one second, then is released and walked along
        // pathBridge2.
        Engine.GetCharacterMotor().ParentingEnable(pathBridge1.transform);

        Engine.GetCameraManager().FadeOutBlack();
        Engine.GetCameraManager().CinematicMaskOpen();
        yield return new WaitForSeconds(1.0f);

        Engine.GetCharacterMotor().ParentingDisable();
        Engine.GetCharacterMotor().Move(pathBridge2); // Character go to behind the bridge

        yield return new WaitForSeconds(1.0f);

        AnimationManager.PlayAnimation(sceneCamera.gameObject, cameraBridgeAnimationClip.name);
        yield return new WaitForSeconds(cameraBridgeAnimationClip.length); // Camera go behind the bridge
		// Stopping the clip keeps it from driving the transform, so the location [1] pose set next
		// holds.
		sceneCamera.GetComponent<Animation> ().Stop ();
        sceneCamera.transform.position = sceneCameraLocation[1].position;
        sceneCamera.transform.rotation = sceneCameraLocation[1].rotation;

		Debug.Log("FastForwardDisabled");
        Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled); // Cinematic settings

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccFishJump);

        gcAudio.Play();
		      
        // The traps open here and again in LastCinematic. Location indexes 0 to 2 and trap indexes
        // 0 to 1 are used, so both arrays must be at least that long.
        bridgeTrapBehaviour[0].OpenTrap();
        bridgeTrapBehaviour[1].OpenTrap();
    }

    #region LastCinematics
    IEnumerator LastCinematic()
    {
        // Part_1 ends right after opening the traps without waiting for them, so the fall follows
        // at once.
        yield return StartCoroutine(Part_1());
        
        // Fall is called twice, 0.5 s apart. Each call restarts the fall clip and the disappear
        // timer, so the reparenting is timed from the second call.
        characterFallBehaviour.Fall();

        yield return new WaitForSeconds(0.4f);

        ChangeToPlayerCamera();

        bridgeTrapBehaviour[0].OpenTrap();
        bridgeTrapBehaviour[1].OpenTrap();

        yield return new WaitForSeconds(0.1f);

        characterFallBehaviour.Fall();
        gcFishBehaviour.Jump();

        // The intro level gets the intro finale; every other level gets the chapter 2 finale.
        if (LevelManager.CurrentLevel == LEVEL.INTRO)
        {
            StartCoroutine(UniversalEditionIntroFinale());    
        }
        else
        {
            StartCoroutine(UniversalEditionChatper_2Finale());   
        }
    }

    IEnumerator UniversalEditionIntroFinale()
    {
        yield return new WaitForSeconds(0.5f);
        SlowMotion(0.1f, 0.1f);

        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(0.1f));

        // Resets the scale directly, with no ease, while the screen is black.
        FastForwardManager.customTimeScale = 1.0f;

        yield return new WaitForSeconds(0.5f);

        WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Intro);

        Engine.GetCameraManager().CinematicMaskClose();
        // The GAME_INTRO flag is set, then NextLevel follows 5 s later.
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.GAME_INTRO);

        yield return new WaitForSeconds(5.0f);

        Engine.GetTaskManager().NextLevel();
    }

    IEnumerator UniversalEditionChatper_2Finale()
    {
        yield return new WaitForSeconds(0.5f);
        // Eases to 0.1 over 0.1 s, then after 0.5 s eases back to 1.0 over 1 s before the 2 s fade
        // to black.
        SlowMotion(0.1f, 0.1f);

        yield return new WaitForSeconds(0.5f);
        SlowMotion(1.0f, 1.0f);

        yield return new WaitForSeconds(1.0f);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(2.0f));
        WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CHAPTER_2_COMPLETED);

        yield return StartCoroutine(TheSameEvening());

        Engine.GetTaskManager().NextLevel();
    }

    /// <summary>
    /// Same timing as the chapter 2 finale. It then restores level 3 from the named save and
    /// changes to the scene that call returns.
    /// </summary>
    IEnumerator LiteEditionFinale()
    {
        yield return new WaitForSeconds(0.5f);
        SlowMotion(0.1f, 0.1f);

        yield return new WaitForSeconds(0.5f);
        SlowMotion(1.0f, 1.0f);

        yield return new WaitForSeconds(1.0f);

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(2.0f));

        WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Intro);

        yield return StartCoroutine(TheSameEvening());

        SCENE scene = RestoreGameFromFile.RestoreGame(LEVEL.LEVEL_3, "lite_edition_relics");

        Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);
    }

    /// <summary>
    /// Music fades over 5 s while the mask closes. The title appears 2 s later, stays 3 s, and the
    /// coroutine then waits the duration Hide returns.
    /// </summary>
    IEnumerator TheSameEvening()
    {
        WELVEREX_MusicManager.StopAllMusic(5.0f);

        Engine.GetCameraManager().CinematicMaskClose();

        yield return new WaitForSeconds(2.0f);   

        SuperTitle.Show("D19_SUPER_EVENING");
        yield return new WaitForSeconds(3.0f);
        yield return new WaitForSeconds(SuperTitle.Hide());
    }

    IEnumerator TheSameMorning()
    {
        WELVEREX_AudioLayer transitionWind = WELVEREX_AudioManager.CreateAudioLayer(wind2DAudioClip);
        // Kept across scene loads so the wind can keep playing through the transition.
        DontDestroyOnLoad(transitionWind.gameObject);
        transitionWind.Play(0.25f, 0.0f, false, 0.0f).FadeIn(6.0f);

        yield return new WaitForSeconds(2.0f);

        yield return new WaitForSeconds(3.0f);
        // The stop time is derived from the clip length minus 8 s.
        transitionWind.Stop(wind2DAudioClip.length - 8.0f, true);
    }
    #endregion

    #endregion

    #region Super Slow Motion
    /// <summary>
    /// Clears slowDown before rewriting the fields and sets it last, so Update never reads a
    /// half-set ease. Example: from 1.0 to 0.1 over 0.5 s, at 0.25 s _x is 0.5 and SmoothStep gives
    /// 0.55.
    /// </summary>
    void SlowMotion(float _endValue, float _duration)
    {
        slowDown = false;
        startValue = FastForwardManager.customTimeScale;
        endValue = _endValue;
        slowDownDuration = _duration;
        slowDownTimer = 0.0f;
        slowDown = true;
    }

    void Update()
    {
        if (slowDown)
        {
            slowDownTimer += Time.deltaTime;

            _x = slowDownTimer / slowDownDuration;

            FastForwardManager.customTimeScale = Mathf.SmoothStep(startValue, endValue, _x);

            // On the frame that reaches the duration, _x is at least 1, so the scale lands exactly
            // on endValue before the ease stops.
            if (slowDownTimer >= slowDownDuration)
            {
                slowDown = false;
            }
        }
    }
    
    #endregion

	#region Flashback cinematic
	/// <summary>
	/// Started by the dump scene's entry code. It walks the character for the duration Move
	/// returns, plays the sound, opens the traps, and 0.2 s later drops the character and makes the
	/// fish jump. The camera follows into the mouth with a 0.5 s slow-down, then eases back, and
	/// the scene changes after only 0.08 s of that ease.
	/// </summary>
	public IEnumerator FlashBackCinematic()
	{
		Engine.GetCameraManager ().CinematicMaskOpen (CinematicParam.FastForwardDisabled);

		dynamicLight.intensity = 0.4f;
		sceneCamera.transform.position = sceneCameraLocation[2].position;
		sceneCamera.transform.rotation = sceneCameraLocation[2].rotation;
		ChangeToSceneCamera();

		float pathDuration = Engine.GetCharacterMotor ().Move (pathBridgeFlashBack);
		yield return new WaitForSeconds (pathDuration);

		WELVEREX_AudioManager.PlaySoundFX(garbyAudioClip, Vector3.zero, 1.0f, 1.0f);

		bridgeTrapBehaviour[0].OpenTrap();
		bridgeTrapBehaviour[1].OpenTrap();

		yield return new WaitForSeconds (0.2f);

		characterFallBehaviour.Fall();
		gcFishBehaviour.Jump();

		AnimationManager.PlayAnimation (sceneCamera.gameObject, cameraIntoFishMouthAnimationClip.name);
		SlowMotion (0.1f, 0.5f);
		yield return new WaitForSeconds (0.5f);

		SlowMotion (1.0f, 0.5f);
		yield return new WaitForSeconds (0.08f);
		Engine.GetSceneManager ().ChangeScene (SCENE.FISH_STOMACH, LOCATION.DEFAULT_LOCATION, false);

	}
	#endregion
}
