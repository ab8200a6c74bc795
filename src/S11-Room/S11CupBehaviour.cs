/*
 * Takes the cup into the inventory. If the drawer-position flag is unset, the character first
 * walks to the drawer under a camera cinematic. The cup is then hidden, CUP_EMPTY is added and the
 * taken flag is set. Without the flag the character also turns at the drawer and the flag is set;
 * the game then saves, touch returns and the object is destroyed 1 s later. behaveIsDone is never
 * reset, since the object goes away.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11CupBehaviour" ) ]
[ RequireComponent( typeof( InteractiveObject ) ) ]
public class S11CupBehaviour : InteractiveObjectBehaviour
{
	public AudioClip takeCupAudioClip;

	public CharacterMotionController pathDefualtToDrawer;
	public CharacterMotionController pathDrawerRotate;
	public CinematicCameraController cccDrawer;

	private bool behaveIsDone = true;

	private void Start()
	{
		// These lookups overwrite any inspector values, so the scene objects must carry exactly
		// these names or GetComponent is called on null.
		pathDefualtToDrawer = GameObject.Find( "Path: Default => Drawer" ).GetComponent< CharacterMotionController >();
		pathDrawerRotate    = GameObject.Find( "Path: Drawer Rotation" ).GetComponent< CharacterMotionController >();
		cccDrawer           = GameObject.Find( "CCC - Drawer" ).GetComponent< CinematicCameraController >();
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
		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_CHARACTER_DRAWER_POSITION ) )
		{
			Engine.GetCameraManager().CinematicMaskOpen();

			Engine.GetCameraManager().StartCinematicCameraAnimation( cccDrawer, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION );

			yield return new WaitForSeconds( Engine.GetCharacterMotor().Move( pathDefualtToDrawer ) );
		}

		// Renderer and collider are switched off at once so the cup vanishes while the inventory
		// animation plays; the object itself is destroyed only at the end.
		GetComponent< MeshRenderer >().enabled = false;
		GetComponent< Collider >().enabled = false;

		WELVEREX_SoundFxManager.PlaySoundFx( takeCupAudioClip );

		// AddItem returns a duration that the coroutine waits out before setting the taken flag.
		yield return new WaitForSeconds( Engine.GetInventory().AddItem( INVENTORY_ITEM.CUP_EMPTY ) );

		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S11_COFFEE_CUP_TAKEN );

		// The flag has not changed since the first check, so the walk and the turn happen together
		// or not at all.
		if( !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.S11_CHARACTER_DRAWER_POSITION ) )
		{
			yield return new WaitForSeconds( Engine.GetCharacterMotor().Move( pathDrawerRotate ) );

			Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S11_CHARACTER_DRAWER_POSITION );
		}

		IOManager.SaveGame();

		Engine.SetTouchEnabled( true );

		Engine.GetCameraManager().CinematicMaskClose();

		Destroy( gameObject, 1.0f );
	}
}
