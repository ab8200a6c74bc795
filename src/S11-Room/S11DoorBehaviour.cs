/*
 * Leaves the room for the cliff. It chooses the music, plays the door cinematic and changes scene
 * 0.3 s before the cinematic ends. On level 1, before S12_CHAPTER_1_INTRO_DONE is set, it plays
 * the chapter intro music and goes to the chapter intro location; otherwise it resumes background
 * music and uses the from-room location. Touch stays off and behaveIsDone is never reset because
 * the scene changes.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11DoorBehaviour" ) ]
[ RequireComponent( typeof( InteractiveObject ) ) ]
public class S11DoorBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cinematicMotionController;

	private bool behaveIsDone = true;

	public override void Behave()
	{
		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) && behaveIsDone )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;
			StartCoroutine( GoToCliff() );
		}
	}

	private IEnumerator GoToCliff()
	{
		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S12_CHAPTER_1_INTRO_DONE ) && LevelManager.CurrentLevel == LEVEL.LEVEL_1 )
		{
			WELVEREX_MusicManager.StopBackgroundMusic( 1.0f );
			WELVEREX_MusicManager.PlayForegroundMusic( MUSIC_CLIP.CHAPTER1_INTRO, 0.5f, 1.0f, 3.0f, false, false );
		}
		else
		{
			WELVEREX_MusicManager.PlayBackgroundMusic();
		}

		Engine.GetCameraManager().CinematicMaskOpen();

		Engine.GetCameraManager().StartCinematicCameraAnimation( cinematicMotionController );

		// Subtracting 0.3 s starts the scene change just before the camera stops; for example, a 4
		// s cinematic triggers it at 3.7 s.
		yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() - 0.3f );

		ChangeScene();
	}

	private void ChangeScene()
	{
		// This is the same test that chose the music in GoToCliff, so the music and the
		// destination always agree.
		if( LevelManager.CurrentLevel == LEVEL.LEVEL_1 && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S12_CHAPTER_1_INTRO_DONE ) )
		{
			Engine.GetSceneManager().ChangeScene( SCENE.CLIFF, LOCATION.CLIFF_CHAPTER1_INTRO, false );
		}
		else
		{
			Engine.GetSceneManager().ChangeScene( SCENE.CLIFF, LOCATION.CLIFF_FROM_ROOM, true );
		}
	}
}
