/*
 * Walks the character from the crystal spot back to the engine under a cinematic camera. It then
 * swaps the scene's collider sets and clears the crystal-position flag, so the crystal walk plays
 * again on the next crystal interaction.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13EngineLocationBehaviour")]
public class S13EngineLocationBehaviour : InteractiveObjectBehaviour
{
	public CharacterMotionController pathCrystalToEngine;
	public CinematicCameraController cccCrystalToEngine;
	public Collider[] colliderToEnable;
	public Collider[] colliderToDisable;

	private bool behaveIsDone = true;

	public override void Behave ()
	{
		if ( behaveIsDone )
		{
			behaveIsDone = false;
			Engine.SetTouchEnabled( false );
			// This object's own collider is disabled before the move and stays off unless it is
			// listed in colliderToEnable.
			GetComponent<Collider>().enabled = false;
			StartCoroutine( SequentialBehave() );
		}
	}

	IEnumerator SequentialBehave()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccCrystalToEngine );
		yield return new WaitForSeconds( Engine.GetCharacterMotor().Move( pathCrystalToEngine ) );

		foreach ( Collider col in colliderToDisable )
		{
			col.enabled = false;
		}

		foreach ( Collider col in colliderToEnable )
		{
			col.enabled = true;
		}

		// Cleared so that S13CrystalsBehaviour replays its walk-in cinematic next time.
		Engine.GetGameObjectsState().UnsetState( FLAG_STATE_ID.S13_CHARACTER_CRYSTALS_POSITION );
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;
	}
}
