/*
 * Chooses and runs one of three entry sequences when the dump scene's object behaves: the chapter
 * 3 flashback, the arrival from the bridge, or a plain default cinematic. Behave picks the route
 * from a saved flag, the previous scene and the current level, then hands off to a coroutine. The
 * intro flag it stores in m_IsIntro is read later by IntroFromBridge to block fast-forward, start
 * the title sequence and choose how long to wait. The bridge route runs the cart ride and intro
 * camera, then the default cinematic camera, then saves and returns control to the player.
 */
using UnityEngine;
using System.Collections;
using Brisatec;

public class DumpInit : InteractiveObjectBehaviour {

	public CinematicCameraController cccDefault;
	public Camera cameraIntro;

	public S19CarBehaviour carBehabiour;
	public AnimationClip cameraIntroAnimationClip;
	public S19BridgeBehaviour bridgeBehaviour;

    public FadeMeshFX[] gameTitlesFadeFX;
    public WELVEREX_MessagePanelUI gameTitlePanel;

    private bool m_IsIntro;

	public override void Behave() {
        // True only on the intro level while the titles flag is unset. ShowGameTitles sets that
        // flag at its end, so once it is saved the titles are not shown again.
        m_IsIntro = LevelManager.CurrentLevel == LEVEL.INTRO && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S19_INTRO_GAME_TITLES_DONE);

        // Both titles start hidden so they can fade in later. Indexes 0 and 1 are used, so the
        // array needs at least two entries.
        gameTitlesFadeFX[0].HideInstantly();
        gameTitlesFadeFX[1].HideInstantly();

        Engine.SetActiveCamera(Engine.GetPlayerCamera());

		// The flashback check runs first, so it takes precedence even when the previous scene is
		// the bridge.
		if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S19_CHAPTER_3_FLASH_BACK)) 
		{
			if (Engine.GetSceneManager ().GetPrevScene () == SCENE.INTRO)
			{
				WELVEREX_MusicManager.PlayForegroundMusic (MUSIC_CLIP.RELICS_LOOP, 0.5f, 0.0f, 0.0f, true, true).FadeIn(5.0f);
			}

			StartCoroutine (bridgeBehaviour.FlashBackCinematic ());
			return;
		}

		if (Engine.GetSceneManager ().GetPrevScene () == SCENE.BRIDGE)
        {
			if( LevelManager.CurrentLevel == LEVEL.INTRO )
			{
				WELVEREX_GameAnalytics.SubmitGameProgress( WELVEREX_GameAnalytics.GAME_PROGRESS.Intro_Dump );
			}
			else
			{
				WELVEREX_GameAnalytics.SubmitGameProgress( WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter02_07Dump );
			}

			// Enabled before the coroutine starts; IntroFromBridge then disables the player camera
			// and moves the audio listener onto this camera.
			cameraIntro.enabled = true;
			StartCoroutine (IntroFromBridge ());
			return;
		}

		StartCoroutine (Default ());
	}

    /// <summary>
    /// The first title starts fading in after 3.12 s and is held about 4 s. Each fade-out waits for
    /// the value FadeOut returns before the next gap. The flag is set and the game saved only after
    /// the whole run, so leaving midway replays the titles.
    /// </summary>
    IEnumerator ShowGameTitles()
    {
        yield return new WaitForSeconds(3.12f);
        gameTitlesFadeFX[0].FadeIn(1.0f);
        yield return new WaitForSeconds(4);
        yield return new WaitForSeconds(gameTitlesFadeFX[0].FadeOut(1.0f));
        yield return new WaitForSeconds(2.16f);
        gameTitlesFadeFX[1].FadeIn(1.0f);
        yield return new WaitForSeconds(4);
        yield return new WaitForSeconds(gameTitlesFadeFX[1].FadeOut(1.0f));
        yield return new WaitForSeconds(6.29f);

        gameTitlePanel.ShowMessage(false, false);

        yield return new WaitForSeconds(5.08f);

        gameTitlePanel.HideMessage(false, false);

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S19_INTRO_GAME_TITLES_DONE);
        IOManager.SaveGame();
    }
	
	IEnumerator Default()
	{
		Engine.GetCameraManager ().CinematicMaskOpen ();

		Engine.GetCameraManager ().StartCinematicCameraAnimation (cccDefault);

		// Touch stays off and the mask stays open for the controller's full duration.
		yield return new WaitForSeconds (cccDefault.duration);

		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled (true);

		yield break;
	}

	IEnumerator IntroFromBridge()
	{
		if (m_IsIntro)
        {
			Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);
		}
        else
        {
			Engine.GetCameraManager().CinematicMaskOpen();
		}

		Engine.GetCameraManager().DisablePlayerCamera();
		Engine.GetCameraManager().ParentAudioListenerToTransform(cameraIntro.transform);

        // The cart ride and the titles run alongside this coroutine; it does not wait for either
        // of them.
        StartCoroutine(carBehabiour.ComeFromBridge());
        if(m_IsIntro)
        {
            StartCoroutine(ShowGameTitles());
        }

		AnimationManager.PlayAnimation (cameraIntro.gameObject, cameraIntroAnimationClip.name);
        // Intro arrivals wait the camera clip's full length. Other arrivals cut to the default
        // camera after a fixed 10 s.
        if(m_IsIntro)
        {
		    yield return new WaitForSeconds (cameraIntroAnimationClip.length);
        }
        else
        {
            yield return new WaitForSeconds(10.0f);
        }

		// The default cinematic starts before the cameras are swapped back. The wait that follows
		// uses the camera manager's total cinematic duration, not cccDefault.duration.
		Engine.GetCameraManager ().StartCinematicCameraAnimation (cccDefault);
		Engine.GetCameraManager().EnablePlayerCamera();
		Engine.GetCameraManager().DisableAudioListenerParenting();
		cameraIntro.GetComponent<Camera>().enabled = false;
		yield return new WaitForSeconds (Engine.GetCameraManager().GetCinematicControllerTotalDuration());

        Engine.SetActiveCamera(Engine.GetPlayerCamera());

		if(LevelManager.CurrentLevel == LEVEL.LEVEL_2)
		{
			Engine.GetTaskManager().CompleteTask(TASK.LEVEL2_GO_TO_DUMP);
		}

		// The save comes before the camera is unlocked and touch is restored.
		IOManager.SaveGame ();

		Engine.UnlockGameplayCamera();
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
