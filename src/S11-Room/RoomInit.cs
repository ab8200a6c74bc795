/*
 * Runs the room's entry sequence when Behave fires. It hides the intro title and disables touch,
 * initializes the lamp, then starts one of two coroutines. GameIntro runs only while GAME_INTRO is
 * set and the character intro is not done: it lerps a dedicated camera and, after the dump scene,
 * fades in titles. SequentialBehave handles the other arrivals: an elevator ride up through the
 * trap door followed by a walk to the drawer, or a camera pan chosen by the carpet state. Both
 * coroutines re-enable touch and close the cinematic mask when they finish.
 */
using System.Collections;
using UnityEngine;

public class RoomInit : InteractiveObjectBehaviour
{
	public CinematicCameraController cccCarpetUnfold;
	public CinematicCameraController cccCarpetFold;
	public CinematicCameraController cccFromTrapDoor;
	public CinematicCameraController cccIntro;
	public GameObject trapDoor;
	public Transform  trapDoorParentPivot;
	public Transform  playerIntroLocation;

	public CharacterMotionController trapDoorToDrawerPath;

	public AudioSource elevatorAudioSource;
	public AudioClip   elevatorUpAudioClip;

	public S11LampBehaviour lampBehaviour;

	public Camera       introCamera;
	public Transform    introCameraTargetLocation;

	public FadeMeshFX introTitleFadeFX;

	public S11SleepSystemBehaviour sleepSystem;

	public Transform characterIntro;

	private const string trapDoorAnimation = "elevator-down";

	/// <summary>
	/// Starts true and is cleared on the first Behave; nothing in this class sets it back, so the
	/// guarded sequence runs once per instance.
	/// </summary>
	private bool behaveIsDone = true;

	public override void Behave()
	{
		Engine.GetSceneManager().PreventFadeOut();
		introTitleFadeFX.HideInstantly();

		introCamera.enabled = false;

		// This check sits outside the behaveIsDone guard, so it is evaluated on every Behave call,
		// not just the first; the character intro is spawned at height 100.
		if( LevelManager.CurrentLevel == LEVEL.LEVEL_1 && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_CHARACTER_INTRO_DONE ) )
		{
			Instantiate( characterIntro, new Vector3( 0f, 100f, 0f ), Quaternion.identity );
		}

		if( behaveIsDone  )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;

			lampBehaviour.Init();

			// Sleep mode is initialized before GameIntro starts, so the room is already in its
			// sleeping state when the intro camera takes over.
			if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_CHARACTER_INTRO_DONE ) )
			{
				sleepSystem.InitSleepMode();
				StartCoroutine( GameIntro() );
			}
			else
			{
				StartCoroutine( SequentialBehave() );
			}
		}
	}

	private IEnumerator GameIntro()
	{
		Engine.GetCameraManager().CinematicMaskOpen();

		Engine.GetCharacterMotor().Locate( playerIntroLocation );

		introCamera.enabled = true;
		Engine.GetPlayerCamera().GetComponent< Camera >().enabled = false;
		Engine.SetActiveCamera( introCamera );

		Engine.GetCameraManager().FadeOut();

		// Arriving from the dump scene, the lerp and wait take 3 s and titles follow; otherwise
		// both take 2 s with no titles. The wait matches the lerp so touch returns only after the
		// camera arrives.
		if( Engine.GetSceneManager().GetPrevScene() == SCENE.DUMP )
		{
			introCamera.transform.GetComponent< TransformLerpAnimation >().Lerp( introCameraTargetLocation, 3.0f );

			yield return new WaitForSeconds( 3.0f );

			// Started as a separate coroutine, so GameIntro does not wait for its 5.5 s; touch
			// comes back while the titles are still on screen.
			StartCoroutine( ShowIntroTitles() );
		}
		else
		{
			introCamera.transform.GetComponent< TransformLerpAnimation >().Lerp( introCameraTargetLocation, 2.0f );

			yield return new WaitForSeconds( 2.0f );
		}

		Engine.LockGameplayCamera();
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
	}

#region SEQUENTIAL_BEHAVE

	private IEnumerator ShowIntroTitles()
	{
		yield return new WaitForSeconds( 0.5f );

		introTitleFadeFX.FadeIn( 1.0f );

		// The flag is set and the game saved 0.5 s in, right after the fade-in begins.
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.GAME_INTRO_CINEMATIC_DONE );
		IOManager.SaveGame();

		yield return new WaitForSeconds( 4.0f );

		introTitleFadeFX.FadeOut( 1.0f );
	}

	private IEnumerator SequentialBehave()
	{
		Engine.GetCameraManager().FadeOut();

		// Cleared on every arrival and set again only on the trap-door path; the cup behaviour
		// reads it to decide whether the character must first walk to the drawer.
		Engine.GetGameObjectsState().UnsetState( FLAG_STATE_ID.S11_CHARACTER_DRAWER_POSITION );

		Engine.GetCameraManager().CinematicMaskOpen();

		if( Engine.GetSceneManager().GetCurrentLocation() == LOCATION.ROOM_TRAP_DOOR )
		{
			// Parenting to the trap-door pivot makes the character ride with the elevator
			// animation; it is undone once the animation's length has elapsed.
			Engine.GetCharacterMotor().ParentingEnable( trapDoorParentPivot );

			elevatorAudioSource.clip = elevatorUpAudioClip;
			elevatorAudioSource.volume = 0.6f;
			elevatorAudioSource.Play();

			AnimationManager.PlayAnimation( trapDoor, trapDoorAnimation, true );

			Engine.GetCameraManager().StartCinematicCameraAnimation( cccFromTrapDoor );

			Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S11_CHARACTER_DRAWER_POSITION );

			yield return new WaitForSeconds( trapDoor.GetComponent< Animation >()[ trapDoorAnimation ].length );

			Engine.GetCharacterMotor().ParentingDisable();

			yield return new WaitForSeconds( 0.1f );

			// Move returns a duration, and the coroutine waits that long before closing the mask
			// and handing control back.
			yield return new WaitForSeconds( Engine.GetCharacterMotor().Move( trapDoorToDrawerPath ) );
		}
		else
		{
			if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_CARPET_FOLDED ) )
			{
				Engine.GetCameraManager().StartCinematicCameraAnimation( cccCarpetFold, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.LOOKAT );
			}
			else
			{
				Engine.GetCameraManager().StartCinematicCameraAnimation( cccCarpetUnfold, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.LOOKAT );
			}

			// The duration is read after the cinematic starts, so it belongs to the carpet camera
			// chosen just above.
			yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() );
		}

		Engine.GetCameraManager().CinematicMaskClose();

		IOManager.SaveGame();

		Engine.SetActiveCamera( Engine.GetPlayerCamera() );
		Engine.SetTouchEnabled( true );

		yield return null;
	}

#endregion SEQUENTIAL_BEHAVE
}
