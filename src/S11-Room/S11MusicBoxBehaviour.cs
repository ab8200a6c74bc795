/*
 * Opens or closes the music box on alternate taps. Opening disables touch and plays the box
 * cinematic while all music fades over 3 s. After a short pause the lid opens, the motor and music
 * start and the achievement is reported. 3 s later the camera returns to the carpet view that
 * matches S11_CARPET_FOLDED. Closing stops the motor, fades the music and closes the lid without a
 * cinematic. isOpened is held only in memory.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11MusicBoxBehaviour" ) ]
public class S11MusicBoxBehaviour : InteractiveObjectBehaviour
{
	const string MUSIC_BOX_OPEN_ANIMATION  = "music-box-open";
	const string MUSIC_BOX_MOTOR_ANIMATION = "music-box-motor-rotation";

	/// <summary>
	/// Used both after the opening cinematic and before the lid closes.
	/// </summary>
	const float pauseDuration  = 0.5f;

	public GameObject topPivot;
	public GameObject motorPivot;

	public WELVEREX_AudioLayer musicBoxAudioLayer;
	public AudioSource    musicBoxSoundFXAudioSurce;
	public AudioClip      musicBoxOpenAudioClip;
	public AudioClip      musicBoxCloseAudioClip;

	public CinematicCameraController cccMusicBox;
	public CinematicCameraController cccCarpetFold;
	public CinematicCameraController cccCarpetUnfold;

	private bool isOpened;
	private bool behaveIsDone = true;

	public override void Behave()
	{
		if( behaveIsDone && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			behaveIsDone = false;
			StartCoroutine( SequentialBehave() );
		}
	}

	private IEnumerator SequentialBehave()
	{
		if( !isOpened )
		{
			Engine.SetTouchEnabled( false );
			Engine.GetCameraManager().CinematicMaskOpen();

			Engine.GetCameraManager().StartCinematicCameraAnimation( cccMusicBox );

			WELVEREX_MusicManager.StopAllMusic( 3.0f );

			// For example, a 4 s cinematic opens the lid at 4.5 s.
			yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() + pauseDuration );

			AnimationManager.PlayAnimation( topPivot, MUSIC_BOX_OPEN_ANIMATION );

			musicBoxSoundFXAudioSurce.clip = musicBoxOpenAudioClip;
			musicBoxSoundFXAudioSurce.pitch = Random.Range( 1.0f, 1.5f );
			musicBoxSoundFXAudioSurce.Play();

			yield return new WaitForSeconds( topPivot.GetComponent< Animation >()[ MUSIC_BOX_OPEN_ANIMATION ].length );

			// The third argument is the reciprocal of the music length, for example 0.05 for a 20
			// s clip.
			AnimationManager.PlayAnimation( motorPivot, MUSIC_BOX_MOTOR_ANIMATION, 1.0f / musicBoxAudioLayer.Clip.length );

			musicBoxAudioLayer.Play( 1.0f, false );

			WELVEREX_AchievementManager.ReportAchievementProgress( ACHIEVEMENT_ID.MUSIC_BOX );

			yield return new WaitForSeconds( 3 );

			if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_CARPET_FOLDED ) )
			{
				Engine.GetCameraManager().StartCinematicCameraAnimation( cccCarpetFold, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.LOOKAT );
			}
			else
			{
				Engine.GetCameraManager().StartCinematicCameraAnimation( cccCarpetUnfold, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.LOOKAT );
			}

			yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() );

			// isOpened is set only after the whole opening sequence, and behaveIsDone blocks taps
			// until then.
			isOpened = true;

			Engine.GetCameraManager().CinematicMaskClose();

			Engine.SetTouchEnabled( true );
		}
		else
		{
			// The closing path leaves touch and the cinematic mask untouched.
			AnimationManager.StopAnimation( motorPivot );
			yield return new WaitForSeconds( pauseDuration );

			// Stop receives the lid animation length minus 0.2 s; for example, a 1.0 s lid gives
			// 0.8 s, so the music ends just before the lid shuts.
			musicBoxAudioLayer.Stop( topPivot.GetComponent< Animation >()[ MUSIC_BOX_OPEN_ANIMATION ].length - 0.2f );

			AnimationManager.PlayAnimation( topPivot, MUSIC_BOX_OPEN_ANIMATION, true );

			yield return new WaitForSeconds( topPivot.GetComponent< Animation >()[ MUSIC_BOX_OPEN_ANIMATION ].length );

			// The close sound plays only once the lid animation has finished.
			musicBoxSoundFXAudioSurce.clip = musicBoxCloseAudioClip;
			musicBoxSoundFXAudioSurce.pitch = Random.Range( 1.0f, 1.5f );
			musicBoxSoundFXAudioSurce.Play();

			isOpened = false;
		}

		behaveIsDone = true;
	}
}
