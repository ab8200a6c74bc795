/*
 * Runs the crystal-picking interaction in the smokestack scene. Behave takes a re-entry guard,
 * disables touch and starts SequentialBehave. That coroutine checks saved flags: it refuses while
 * the engine is running. Otherwise it walks the character into position once and hands out
 * crystals 1, 2 and 3, one per interaction. Touch is re-enabled at the end.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13CrystalsBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S13CrystalsBehaviour : InteractiveObjectBehaviour
{
	public CharacterMotionController crystalPlayerTransform;

	public CinematicCameraController cccCrystals;
	public Collider colliderToEnable;

	public AudioClip crystalsAudioClip;

	/// <summary>
	/// Stays false while SequentialBehave runs, so taps during the sequence start no second
	/// coroutine.
	/// </summary>
	private bool behaveIsDone = true;

	public override void Behave ()
	{
		if ( behaveIsDone )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;
			StartCoroutine( SequentialBehave() );
		}
	}

	IEnumerator SequentialBehave()
	{
		// Crystals can only be taken once S13_ENGINE_STOPED has been set; until then only a
		// dialogue balloon shows.
		if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S13_ENGINE_STOPED ) )
		{
			Engine.GetDialogBallon().Pop( "D13_CRYSTALS_3" );
		}
		else 
		{
			if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S13_CRYSTALS_3_TAKEN ) )
			{
				// The walk and cinematic run only the first time the character reaches the
				// crystals. The position flag is cleared again by the engine-location and
				// scene-init behaviours, so returning replays the walk.
				if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S13_CHARACTER_CRYSTALS_POSITION ) )
				{
					Engine.GetCameraManager().CinematicMaskOpen();
					Engine.GetCameraManager().StartCinematicCameraAnimation( cccCrystals );
					// Move returns the walk's duration in seconds, and the coroutine waits that
					// long before enabling the next collider.
					yield return new WaitForSeconds( Engine.GetCharacterMotor().Move( crystalPlayerTransform ) );
					Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S13_CHARACTER_CRYSTALS_POSITION );
					colliderToEnable.enabled = true;
					Engine.GetCameraManager().CinematicMaskClose();
				}
				float inventortResponse;
				
				// The else-if chain gives exactly one crystal per interaction, in order 1, 2, 3.
				if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S13_CRYSTALS_1_TAKEN ) )
				{
					inventortResponse = Engine.GetInventory().AddItem( INVENTORY_ITEM.CRYSTALS_1 );
					// AddItem returns a delay in seconds; a negative value means the item was not
					// added, so the flag and sound are skipped and the same crystal is offered
					// next time.
					if ( inventortResponse >= 0)
					{
						yield return new WaitForSeconds( inventortResponse );
						Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S13_CRYSTALS_1_TAKEN);
						WELVEREX_SoundFxManager.PlaySoundFx(crystalsAudioClip);
					}
				}
				else if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S13_CRYSTALS_2_TAKEN ) )
				{
					inventortResponse =  Engine.GetInventory().AddItem( INVENTORY_ITEM.CRYSTALS_2 );
					if ( inventortResponse >= 0)
					{
						yield return new WaitForSeconds( inventortResponse );
						Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S13_CRYSTALS_2_TAKEN);
						WELVEREX_SoundFxManager.PlaySoundFx(crystalsAudioClip);
					}
				}
				else if ( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S13_CRYSTALS_3_TAKEN ) )
				{
					inventortResponse = Engine.GetInventory().AddItem( INVENTORY_ITEM.CRYSTALS_3 );
					if ( inventortResponse >= 0)
					{
						yield return new WaitForSeconds( inventortResponse );
						Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S13_CRYSTALS_3_TAKEN);
						WELVEREX_SoundFxManager.PlaySoundFx(crystalsAudioClip);
					}
				}

				// Saves after every attempt, including one where AddItem failed.
				IOManager.SaveGame();
			}
			else
			{
				Engine.GetDialogBallon().Pop( "D13_CRYSTALS_2" );
			}
		}

		behaveIsDone = true;
		Engine.SetTouchEnabled( true );

		yield return null;
	}
}
