/*
 * Puts the empty fish bowl into the inventory once. If the taken flag is already set on load,
 * Start hides and destroys the bowl. Otherwise a tap hides it, plays a sound and waits for the
 * inventory add before setting the flag and saving. It then re-enables touch and destroys the
 * object after 1 s.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11FishBowlBehaviour" ) ]
[ RequireComponent( typeof( InteractiveObject ) ) ]
public class S11FishBowlBehaviour : InteractiveObjectBehaviour
{
	[ SerializeField ]
	private AudioClip takeBowlAudioClip;

	private bool behaveIsDone = true;

	private void Start()
	{
		// Hiding before Destroy matters because Destroy takes effect at the end of the frame, so
		// the bowl would otherwise still render for that frame.
		if( Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_FISH_BOWL_EMPTY_TAKEN ) )
		{
			HideObject();
			Destroy( gameObject );
		}
	}

	private void HideObject()
	{
		// Expects at least two child objects, each with a MeshRenderer, holding the bowl's visible
		// parts.
		transform.GetChild( 0 ).GetComponent< MeshRenderer >().enabled = false;
		transform.GetChild( 1 ).GetComponent< MeshRenderer >().enabled = false;
		GetComponent< Collider >().enabled = false;
	}

	public override void Behave()
	{
		if( behaveIsDone && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;
			StartCoroutine( SequentialBehave() );
		}
	}

	private IEnumerator SequentialBehave()
	{
		HideObject();

		WELVEREX_SoundFxManager.PlaySoundFx( takeBowlAudioClip );

		// The taken flag and save wait until the inventory add's returned duration has passed.
		yield return new WaitForSeconds( Engine.GetInventory().AddItem( INVENTORY_ITEM.FISH_BOWL_EMPTY ) );

		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S11_FISH_BOWL_EMPTY_TAKEN );

		IOManager.SaveGame();

		Engine.SetTouchEnabled( true );

		Engine.GetCameraManager().CinematicMaskClose();

		Destroy( gameObject, 1.0f );
	}
}
