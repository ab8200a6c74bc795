/*
 * Prepares the tree-of-life scene on entry. Start clears the leaf-mode flag and picks the dark or
 * light lighting state from the boat-intro flag. Behave then chooses one of three coroutines: the
 * full flying-boat intro on the first visit, a return intro when the previous scene was the
 * tunnel, or a default intro. Each coroutine ends by re-enabling touch and closing the cinematic
 * mask. The intro's last steps set and save the intro-done flag, so later visits skip it.
 */
using UnityEngine;
using System.Collections;
using WELVEREX.FX.AdditiveScenes;

[AddComponentMenu( "Behaviours/S42-Tree of Life/S42_Init_TreeOfLife" )]
public class S42_Init_TreeOfLife : InteractiveObjectBehaviour 
{
	/// <summary>
	/// Values passed to AdditiveSceneManager.SetState: 0 for the dark look, 1 for the light one.
	/// </summary>
	public static class SceneLightingState
	{
		public static int Dark = 0;
		public static int Light = 1;
	}
	
	public Color introAmbientLightColor;
	public Color ambientLightColor;
	
	public ParticleEmitter rainEmitter;
	public WELVEREX_AudioLoop rainAudioLoop;
	public LightingFX lightingFX;
	
	public S42FlyingBoatBehaviour flyingBoatBehaviour;
	
	public CinematicCameraController cccIntroLanding;
	public CinematicCameraController cccIntroStopRain;
	public CinematicCameraController cccDefault;
	
	public CharacterMotionController pathExitBoat;
	public CharacterMotionController pathFromCave;
	
	public Light moonDynamicLight;
	public FadeMeshFX cloudsFadeMeshFX;
	
	void Start()
	{
		// Clearing the flag means the next tunnel visit uses the leaf intro only if a new leaf
		// flight sets it again, for example after Loose in the tunnel sends the player back here.
		Engine.GetGameObjectsState().UnsetState( FLAG_STATE_ID.S43_LEAF_MODE );
		
		if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S42_FLYING_BOAT_INTRO_DONE ) )
		{
			AdditiveSceneManager.SetState( SceneLightingState.Dark );
		}
		else
		{
			AdditiveSceneManager.SetState( SceneLightingState.Light );
		}
	}
	
	public override void Behave()
	{	
		// Each coroutine below calls FadeOut itself after its setup.
		Engine.GetSceneManager().PreventFadeOut();
		
		Engine.SetActiveCamera( Engine.GetPlayerCamera() );
		
		if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S42_FLYING_BOAT_INTRO_DONE ) )
		{
			StartCoroutine( Intro() );
		}
		else if( Engine.GetSceneManager().GetPrevScene() == SCENE.PLACE_OF_BIRTH_TUNNEL )
		{
			StartCoroutine( FromCaveIntro() );
		}
		else
		{
			StartCoroutine( DefaultIntro() );
		}
	}
	
	IEnumerator DefaultIntro()
	{
		RenderSettings.ambientLight = ambientLightColor;
		
		flyingBoatBehaviour.gameObject.SetActive( false );
		
		moonDynamicLight.enabled = true;
		
		AdditiveSceneManager.SetState( SceneLightingState.Light );
		
		cloudsFadeMeshFX.HideInstantly();
		
		// One frame passes between the lighting and cloud setup and the FadeOut call.
		yield return null;
		
		Engine.GetCameraManager().FadeOut();		
		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccDefault );
		
		yield return new WaitForSeconds( cccDefault.duration );
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
	}
	
	/// <summary>
	/// Same as DefaultIntro, except that the character also walks in along pathFromCave before the
	/// one-frame wait.
	/// </summary>
	IEnumerator FromCaveIntro()
	{
		RenderSettings.ambientLight = ambientLightColor;
		
		flyingBoatBehaviour.gameObject.SetActive( false );
		
		moonDynamicLight.enabled = true;
		
		AdditiveSceneManager.SetState( SceneLightingState.Light );
		
		cloudsFadeMeshFX.HideInstantly();
		
		Engine.GetCharacterMotor().Move( pathFromCave );
	
		yield return null;
		
		Engine.GetCameraManager().FadeOut();		
		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccDefault );
		
		yield return new WaitForSeconds( cccDefault.duration );
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
	}
	
	/// <summary>
	/// Timeline: rain and boat setup, camera placed at the landing shot's first location, a 1 s
	/// fade, the boat flies to the tree, the character exits after 0.5 s, the boat departs 3.5 s
	/// later, the stop-rain shot plays, the rain and clouds go, and the lighting switches 1 s later
	/// with the moon back 0.5 s after that.
	/// </summary>
	IEnumerator Intro()
	{
		RenderSettings.ambientLight = introAmbientLightColor;
		
		moonDynamicLight.enabled = false;
	
		rainAudioLoop.Play();
		rainEmitter.emit = true;
		
		flyingBoatBehaviour.PrepareIntro();
				
		yield return StartCoroutine( Engine.GetCameraManager().Locate( cccIntroLanding.cameraLocations[ 0 ].location ) );

		yield return null;
		
		Engine.GetCameraManager().FadeOut( 1.0f );		
		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccIntroLanding );
			
		yield return StartCoroutine( flyingBoatBehaviour.GoToTree() );
		
		yield return new WaitForSeconds( 0.5f );
		
		Engine.GetCharacterMotor().Move( pathExitBoat );	
		
		yield return new WaitForSeconds( 3.5f );
		
		// Not yielded, so the boat's departure runs during the shots that follow; the boat object
		// is deactivated after the 6 s default shot.
		StartCoroutine( flyingBoatBehaviour.GoToFinalDestination() );
			
		yield return new WaitForSeconds( 0.5f );
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccIntroStopRain );
		yield return new WaitForSeconds( cccIntroStopRain.duration );
		
		rainAudioLoop.Stop( 1.0f );
		
		cloudsFadeMeshFX.FadeOut( 5.0f );
		rainEmitter.emit = false;
		
		yield return new WaitForSeconds( 1.0f );
		
		AdditiveSceneManager.SetState( SceneLightingState.Light );
		
		yield return new WaitForSeconds( 0.5f );
		
		moonDynamicLight.enabled = true;
		RenderSettings.ambientLight = ambientLightColor;
		
		// Forces the first location of the shared default controller to 6 s so the wait below
		// matches it; the change stays on the controller afterwards.
		cccDefault.cameraLocations[ 0 ].duration = 6.0f;
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccDefault );
		
		yield return new WaitForSeconds( 6.0f );
		flyingBoatBehaviour.gameObject.SetActive( false );
		
		// The achievement, task, flag and save come only after the whole intro has played.
		WELVEREX_AchievementManager.ReportAchievementProgress( ACHIEVEMENT_ID.CALL_BIRDY );
		Engine.GetTaskManager().CompleteTask( TASK.LEVEL6_GO_TO_TREE_OF_LIFE );
		
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S42_FLYING_BOAT_INTRO_DONE );
		IOManager.SaveGame();
		
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
