/*
 * Sets up the smokestack when the scene is entered. Behave always resets the camera, clears the
 * crystal-position flag and applies the two collider lists. Then, if no sequence is running, it
 * picks one of three intro cinematics: the engine-stop sequence, the entry from the cliff, or a
 * default camera pass. Each one ends by re-enabling touch and closing the cinematic mask.
 */
using UnityEngine;
using System.Collections;

public class SmokestackInit : InteractiveObjectBehaviour
{
	public CinematicCameraController cccInit;
	public CinematicCameraController cccDefaultInit;
	public CharacterMotionController pathInit;
	public S13EngineBehaviour engineBehaviour;
	public Collider[] colliderToDisable;
	public Collider[] colliderToEnable;

	private bool behaveIsDone = true;

	public override void Behave ()
	{
		// These resets run on every call, outside the behaveIsDone guard.
		Engine.SetActiveCamera( Engine.GetPlayerCamera() );
		Engine.GetGameObjectsState().UnsetState( FLAG_STATE_ID.S13_CHARACTER_CRYSTALS_POSITION );

		foreach(Collider col in colliderToDisable)
		{
			col.enabled = false;
		}

		foreach(Collider col in colliderToEnable)
		{
			col.enabled = true;
		}

		if (behaveIsDone)
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;

			// Engine stopping takes precedence over the cliff entrance when both apply.
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_TO_BE_STOPED))
			{
				StartCoroutine(StopEngine());
			}
			else if(Engine.GetSceneManager().GetCurrentLocation() == LOCATION.SMOKESTACK_FROM_CLIFF)
			{
				StartCoroutine(EnterFromCliff());
			}
			else
			{
				StartCoroutine(DefaultSequence());
			}
		}
	}

	IEnumerator StopEngine()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);
		// The walk's returned duration is ignored; this sequence runs on fixed waits of 5, 2 and 4
		// seconds.
		Engine.GetCharacterMotor().Move(pathInit);

		yield return new WaitForSeconds( 5.0f );

		// Reopens the mask with fast-forward disabled just before the engine stops.
		Engine.GetCameraManager().CinematicMaskOpen( CinematicParam.FastForwardDisabled );

		engineBehaviour.StopEngine();

		yield return new WaitForSeconds( 2.0f );

		Engine.GetDialogBallon().Pop( "D13_ENGINE_STOP" );
		
		yield return new WaitForSeconds( 4.0f );

		Engine.GetDialogBallon().Hide();
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;
	}

	IEnumerator DefaultSequence()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccDefaultInit );
		
		// Waits for the full duration reported for the cinematic controller just started.
		yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() );
		
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;
	}

	IEnumerator EnterFromCliff()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccInit );
		Engine.GetCharacterMotor().Move(pathInit);
		yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() );

		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;
	}
}
