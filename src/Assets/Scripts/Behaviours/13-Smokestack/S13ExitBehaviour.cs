/*
 * Leaves the smokestack for the cliff scene. It chooses music from the elevator flag, plays the
 * exit cinematic, and changes scene shortly before that cinematic ends.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13ExitBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S13ExitBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccExit;
	
	private bool behaveIsDone = true;

	public override void Behave ()
	{
		if ( behaveIsDone )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;
			StartCoroutine( ExitToCliff());
		}
	}

	IEnumerator ExitToCliff()
	{
		if ( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S12_ELEVATOR_TO_BE_UP ) )
		{
			// Music fades over the cinematic minus half a second, and the elevator track is
			// started with the cinematic's duration as its last argument.
			WELVEREX_MusicManager.StopAllMusic( cccExit.duration - 0.5f );
			WELVEREX_MusicManager.PlayForegroundMusic( MUSIC_CLIP.CHAPTER2_ELEVATOR, 0.4f, 1.0f, cccExit.duration );
		}
		else
		{
			WELVEREX_MusicManager.PlayBackgroundMusic();
		}

		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccExit );
		
		// Switches scene one second before the camera animation ends, e.g. a 4 s cinematic changes
		// scene at 3 s.
		yield return new WaitForSeconds( cccExit.duration - 1.0f );
		Engine.GetSceneManager().ChangeScene( SCENE.CLIFF, LOCATION.CLIFF_FROM_SMOKESTACK,true );
		
		yield return null;
	}
}
