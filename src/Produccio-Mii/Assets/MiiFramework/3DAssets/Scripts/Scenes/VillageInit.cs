/*
 * Chooses the village's entry sequence from two intro flags and the previous scene. Until the
 * chapter 3 intro is done, Chapter3Intro plays an animation on its own camera, teleports the
 * player in and shows dialog. Until the village intro is done, ValleyIntro plays instead. After
 * both, the previous scene picks the magic room, beach, cable car or default arrival. Ambient
 * light is set on every entry, and each branch decides which of the two village colliders is
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class VillageInit : InteractiveObjectBehaviour
{
	public Color ambientLightColor;

	public CinematicCameraController cccVillageIntro;
	public CinematicCameraController cccValleyIntro;
	public CinematicCameraController cccValleyIntroDefault;

	public CharacterMotionController pathVillageDefault;
	public CharacterMotionController pathMagicRoomPuzzleController;
	public CharacterMotionController pathMagicRoomBridgeController;
	public CharacterMotionController pathBeachToValley;

	public S21CableCarBehaviour cableCarBehaviour;

	public Transform cameraValleyLocation;
	public Transform playerIntroLocation;

    public Camera introCamera;
    public AnimationClip introCameraAnimationClip;

	public Collider villageInCollider;
	public Collider villageOutCollider;

	public TeleportationFX teleportationFX;

	public override void Behave()
	{
		Engine.GetSceneManager().PreventFadeOut();
		RenderSettings.ambientLight = ambientLightColor;

		Engine.SetActiveCamera(Engine.GetPlayerCamera());

		// This camera flag is cleared on every entry, whichever path follows.
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S21_CAMERA_BACK_YARD_LOCATION);

		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHAPTER_3_INTRO_DONE))
		{
            // The player is prepared for teleportation here because Chapter3Intro later plays the
            // APPEAR teleport effect.
            Engine.GetCharacterMotor().TeloportationPrepare();
			Engine.GetCharacterMotor().Locate(playerIntroLocation);
            this.villageInCollider.enabled = true;
            this.villageOutCollider.enabled = false;
			StartCoroutine(Chapter3Intro());
		}
		else
		{
            // The intro camera is used only by Chapter3Intro, so every other path keeps it off.
            this.introCamera.enabled = false;
			if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_VILLAGE_INTRO_DONE))
			{
				Engine.GetCharacterMotor().Locate(playerIntroLocation);
				this.villageInCollider.enabled = true;
				this.villageOutCollider.enabled = false;
				StartCoroutine(ValleyIntro());
			}
			else
			{
				this.villageInCollider.enabled = false;
				this.villageOutCollider.enabled = true;
				if(Engine.GetSceneManager().GetPrevScene() == SCENE.MAGIC_ROOM)
				{
					StartCoroutine(FromMagicRoom());
				}
				else if(Engine.GetSceneManager().GetPrevScene() == SCENE.BEACH)
				{
					StartCoroutine(FromBeach());
				}
				else if(Engine.GetSceneManager().GetPrevScene() == SCENE.MOUNTAIN_VALLEY || Engine.GetSceneManager().GetPrevScene() == SCENE.SNOW_MOUNTAIN)
				{
					StartCoroutine(this.cableCarBehaviour.ComeFromMountainScene());
				}
				else
				{
					StartCoroutine(DefaultIntro());
				}
			}
		}
	}

	IEnumerator DefaultIntro()
	{
		// Behave held back the scene fade-out, so each coroutine here starts its own.
		Engine.GetCameraManager().FadeOut();

		WELVEREX_MusicManager.StopAllMusic(1f);
		WELVEREX_MusicManager.PlayBackgroundMusic(SCENE.VILLAGE);

		Engine.GetCameraManager().CinematicMaskOpen ();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVillageIntro);

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	IEnumerator ValleyIntro()
	{
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_02VillageIntro);

		WELVEREX_MusicManager.StopAllMusic(1f);
		WELVEREX_MusicManager.PlayBackgroundMusic(SCENE.VILLAGE);

		// The coroutine waits until the camera reaches the cinematic's first location, and only
		// then fades out.
		yield return StartCoroutine(Engine.GetCameraManager().Locate (cccValleyIntroDefault.cameraLocations[0].location));
		Engine.GetCameraManager().FadeOut();

		// Only arrivals from the beach walk in; from other scenes the player stays at
		// playerIntroLocation, set in Behave.
		if(Engine.GetSceneManager().GetPrevScene() == SCENE.BEACH)
		{
			Engine.GetCharacterMotor().Move(pathBeachToValley);
		}

		Engine.GetCameraManager().CinematicMaskOpen ();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccValleyIntroDefault);

		yield return new WaitForSeconds(cccValleyIntroDefault.duration);

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
		yield return null;
	}

	IEnumerator FromBeach()
	{
		Engine.GetCameraManager().FadeOut();

		Engine.GetCameraManager().CinematicMaskOpen ();
		Engine.GetCharacterMotor().Move(pathVillageDefault);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVillageIntro);

		yield return new WaitForSeconds(cccVillageIntro.duration);

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	IEnumerator FromMagicRoom()
	{
		Engine.GetCameraManager().FadeOut();

		Engine.GetCameraManager().CinematicMaskOpen ();

		// The puzzle controller flag is tested first, so it wins when a bridge flag is also set;
		// with neither flag, the default path is walked.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_CONTROLLER_LOCATION))
		{
			Engine.GetCharacterMotor().Move(pathMagicRoomPuzzleController);
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2))
		{
			Engine.GetCharacterMotor().Move(pathMagicRoomBridgeController);
		}
		else
		{
			Engine.GetCharacterMotor().Move(pathVillageDefault);
		}

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVillageIntro);

		yield return new WaitForSeconds(cccVillageIntro.duration);

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	IEnumerator Chapter3Intro()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
        this.introCamera.enabled = true;
        Engine.GetPlayerCamera().enabled = false;

        // The coroutine waits here until the camera manager has reached cameraValleyLocation, and
        // only then do the animation and music begin.
        yield return StartCoroutine(Engine.GetCameraManager().Locate(cameraValleyLocation));
       
        AnimationManager.PlayAnimation(this.introCamera.gameObject, this.introCameraAnimationClip.name, 1f);
		WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.CHAPTER3_VILLAGE_INTRO, 0.7f);

		Engine.GetCameraManager().FadeOut(2);

		// Together with the next wait, this covers the whole clip: a 20 s clip waits 14 s, then 6
		// s.
		yield return new WaitForSeconds(this.introCameraAnimationClip.length- 6 );

		yield return new WaitForSeconds(6f);

		// FadeInBlack returns its duration, so the cameras swap only after that wait, and
		// FadeOutBlack then reveals the player camera.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
        this.introCamera.enabled = false;
        Engine.GetPlayerCamera().enabled = true;
        Engine.GetCameraManager().FadeOutBlack();

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccValleyIntro);

		yield return new WaitForSeconds(9.4f);

		// The teleport runs without being waited on, and the dialog timing below counts from this
		// call.
		StartCoroutine(teleportationFX.Teleportation(TELEPORTATION_TYPE.APPEAR));

		yield return new WaitForSeconds(5f);

		Engine.GetDialogBallon().Pop("D21_INTRO_1", false);

		yield return new WaitForSeconds(2f);

		Engine.GetDialogBallon().Hide();

		Engine.GetDialogBallon().Pop("D21_INTRO_2", false);

		yield return new WaitForSeconds(5f);

		Engine.GetDialogBallon().Hide();

		yield return new WaitForSeconds(5);

		// The flag and save come after the dialog, so leaving earlier replays the whole intro on
		// the next entry.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CHAPTER_3_INTRO_DONE);
		IOManager.SaveGame();

		Engine.GetCameraManager().CinematicMaskClose();

		// The colour uses 0..1 components, so the red value 173 of 255 is divided by 255F, giving
		// about 0.68.
		Brisatec.UI.NarrativeMenu.ShowMessage("TITLE_CHAPTER_3", "D21_CHAPTER_3_INTRO_NARRATIVE", new Color(173F/255F, 1F, 0F), null);
	}
}
