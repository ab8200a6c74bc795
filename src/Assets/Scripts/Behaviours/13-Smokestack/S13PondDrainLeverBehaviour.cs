/*
 * Toggles the pond drain stopper with a lever. Start snaps the lever to its end pose when the
 * saved flag says it is open. Behave refuses until the fish has been taken, then runs either the
 * close or the open coroutine. The first opening, while the pond still holds water, sends the
 * player to the underwater scene. Later toggles drive the rain generator's stopper coroutines and
 * save the lever state.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13PondDrainLeverBehaviour")]
public class S13PondDrainLeverBehaviour : InteractiveObjectBehaviour
{
	public GameObject leverRootObject;
	public AnimationClip leverAnimationClip;
	public AudioSource leverAudioSource;

	private S13RainGeneratorExtBehaviour rainGeneratorExtBehaviour;
	/// <summary>
	/// Name of the scene object that carries S13RainGeneratorExtBehaviour; it is looked up on first
	/// use, not in Start.
	/// </summary>
	private readonly string RAIN_GENERATOR_EXT_OBJECT_NAME = "SMOKESTACK_EXT_SCENE";

	private bool behaveIsDone = true;

	/// <summary>
	/// Restores the lever's visual state from the save so a reloaded scene matches the flag.
	/// </summary>
	private void Start()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED))
		{
			AnimationManager.SetAnimationToEndFrame(leverRootObject, leverAnimationClip.name);
		}
	}

	public override void Behave ()
	{
		if ( behaveIsDone )
		{
			// The lever is locked with a hint dialogue until S14_FISH_TAKEN is set.
			if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S14_FISH_TAKEN ))
			{
				Engine.GetDialogBallon().Pop( "D13_POND_LEVER_GILLY" );
			}
			else if ( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED ) )
			{
				Engine.SetTouchEnabled( false );
				behaveIsDone = false;
				StartCoroutine( ClosePondStopper() );
			}
			else
			{
				Engine.SetTouchEnabled( false );
				behaveIsDone = false;
				StartCoroutine( OpenPondStopper() );
			}
		}
	}
	IEnumerator ClosePondStopper()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		leverAudioSource.Play();
		AnimationManager.PlayAnimation( leverRootObject, leverAnimationClip.name, true );
		
		// Waits half the lever clip before starting the stopper, so the stopper moves while the
		// lever is mid-swing.
		yield return new WaitForSeconds( leverAnimationClip.length / 2.0f);

		// Cached after the first lookup; GameObject.Find must locate the named object in a loaded
		// scene here, or GetComponent is called on null.
		if (rainGeneratorExtBehaviour == null)
		{
			rainGeneratorExtBehaviour = GameObject.Find( RAIN_GENERATOR_EXT_OBJECT_NAME ).GetComponent<S13RainGeneratorExtBehaviour>();
		}

		// Waits for the rain generator's whole close coroutine before clearing the flag and
		// saving.
		yield return StartCoroutine( rainGeneratorExtBehaviour.CloseStopper() );

		Engine.GetGameObjectsState().UnsetState( FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED );
		IOManager.SaveGame();

		Engine.SetTouchEnabled( true );
		behaveIsDone = true;
		Engine.GetCameraManager().CinematicMaskClose();
	}

	IEnumerator OpenPondStopper()
	{
		Engine.GetCameraManager().CinematicMaskOpen();

		// With the pond not yet empty, the lever plays in full and the scene changes to the
		// underwater scene.
		if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S12_POND_EMPTY ) )
		{
			leverAudioSource.Play();
			AnimationManager.PlayAnimation( leverRootObject, leverAnimationClip.name );
			
			yield return new WaitForSeconds( leverAnimationClip.length );
			
			// The character will be in the water, so we should set this 
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S14_DRAIN_POND_CINEMATIC_MODE);

			// Touch and the re-entry guard are not restored in this branch, because the scene
			// change replaces this object.
			WELVEREX_GameAnalytics.SubmitGameProgress( WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter01_03EmptyPond);
			Engine.GetSceneManager().ChangeScene( SCENE.UNDERWATER, LOCATION.DEFAULT_LOCATION, false);
		}
		else
		{
			leverAudioSource.Play();
			AnimationManager.PlayAnimation( leverRootObject, leverAnimationClip.name );
			
			yield return new WaitForSeconds( leverAnimationClip.length / 2.0f);

			if (rainGeneratorExtBehaviour == null)
			{
				rainGeneratorExtBehaviour = GameObject.Find( RAIN_GENERATOR_EXT_OBJECT_NAME ).GetComponent<S13RainGeneratorExtBehaviour>();
			}

			yield return StartCoroutine( rainGeneratorExtBehaviour.OpenStopper() );
			
			// The flag is set only after OpenStopper finishes, so an interrupted sequence leaves
			// the saved state closed.
			Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED );
			IOManager.SaveGame();
			
			Engine.SetTouchEnabled( true );
			behaveIsDone = true;
			Engine.GetCameraManager().CinematicMaskClose();
		}
	}	
	
}
