/*
 * Runs the car ride across the bridge between the mine and the dump, choosing the direction from
 * the previous scene and changing scene when the ride is over. On the first intro pass from the
 * mine, it also plays music and fades two title meshes in and out during the ride.
 */
using UnityEngine;
using System.Collections;

public class BridgeInit : InteractiveObjectBehaviour 
{
	public S18BridgeCarBehaviour 	carBehaviour;
	public Color 					cameraBGColor;

	public FadeMeshFX[]				titlesFadeFX;
	public AudioClip				introAudioClip;

	bool							m_IsIntro;

	public override void Behave()
	{
		// Intro titles show only in the intro level, until S19_INTRO_GAME_TITLES_DONE is set.
		m_IsIntro = 	LevelManager.CurrentLevel == LEVEL.INTRO &&
						!Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S19_INTRO_GAME_TITLES_DONE );

		Engine.GetPlayerCamera().backgroundColor 	= cameraBGColor;
		Engine.GetPlayerCamera().clearFlags 		= CameraClearFlags.Skybox;

		titlesFadeFX[0].HideInstantly();
		titlesFadeFX[1].HideInstantly();

		if ( Engine.GetSceneManager().GetPrevScene() == SCENE.MINE )
		{
			StartCoroutine( GoToDump() );

			if ( m_IsIntro ) StartCoroutine( IntroTitles() );
		}
		else if ( Engine.GetSceneManager().GetPrevScene() == SCENE.DUMP )
		{
			StartCoroutine( GoToMine() );
		}
		else
		{
			StartCoroutine( GoToDump() );
		}
	}

	IEnumerator GoToMine()
	{
		Engine.GetCameraManager().CinematicMaskOpen();

		// Changes scene at 70% of the ride: with the default 10-second travel, after 7 seconds.
		yield return new WaitForSeconds( carBehaviour.GoToMine() * 0.7f );

		Engine.GetSceneManager().ChangeScene( SCENE.MINE, LOCATION.MINE_FROM_BRIDGE, true );
	}

	IEnumerator IntroTitles()
	{
		// Timeline: music starts at 3.16 s, the titles fade in over 0.67 s from 4.16 s, and they
		// fade out over 1 s from 10.32 s.
		yield return new WaitForSeconds( 3.16f );

		WELVEREX_MusicManager.PlayForegroundMusic( introAudioClip, 0.8f );

		yield return new WaitForSeconds( 1.00f );

		titlesFadeFX[0].FadeToAlpha( 1f, 0.67f );
		titlesFadeFX[1].FadeToAlpha( 1f, 0.67f );

		yield return new WaitForSeconds( 6.16f );

		titlesFadeFX[0].FadeOut( 1f );
		titlesFadeFX[1].FadeOut( 1f );
	}

	IEnumerator GoToDump()
	{
		if (m_IsIntro)
		{
			// During the intro the cinematic cannot be fast-forwarded, so the titles play in full.
			Engine.GetCameraManager().CinematicMaskOpen
			(	CinematicParam.FastForwardDisabled
			);
		}
		else
		{
			Engine.GetCameraManager().CinematicMaskOpen();
		}

		// The total wait before the dump scene is 3 s plus the travel duration, 13 s by default.
		yield return new WaitForSeconds( 3f );

		yield return new WaitForSeconds( carBehaviour.GoToDump() );

		Engine.GetSceneManager().ChangeScene( SCENE.DUMP, LOCATION.DUMP_FROM_BRIDGE );
	}
}
