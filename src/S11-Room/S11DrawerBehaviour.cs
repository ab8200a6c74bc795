/*
 * Opens or closes one of two drawers, each persisting its state in its own flag. Start picks the
 * flag from the drawer enum and snaps an opened drawer to its open pose. A tap on a closed drawer
 * plays the open animation, stops the camera cinematic, pops a dialogue and sets the flag. A tap
 * on an open drawer plays the animation with the true argument and clears the flag. Both paths
 * save, re-enable touch and release the guard.
 */
using System.Collections;
using UnityEngine;

[ AddComponentMenu( "Behaviours/S11-Room/S11DrawerBehaviour" ) ]
public class S11DrawerBehaviour : InteractiveObjectBehaviour
{
	public enum DRAWER
	{
		/// <summary>
		/// Only these two values are mapped to flags in Start.
		/// </summary>
		drawer_1 = 1,
		drawer_2 = 2,
	}

	public DRAWER drawer;

	public AudioSource         drawerSoundFX;
	public CinematicCameraController cccDrawer;

	private FLAG_STATE_ID flagStateID;

	private bool behaveIsDone = true;

	private void Start()
	{
		switch( drawer )
		{
			case DRAWER.drawer_1: flagStateID = FLAG_STATE_ID.S11_DRAWER_1_OPENED; break;
			case DRAWER.drawer_2: flagStateID = FLAG_STATE_ID.S11_DRAWER_2_OPENED; break;
		}

		// Restoring the end frame keeps an opened drawer open across scene loads without replaying
		// it.
		if( Engine.GetGameObjectsState().GetState( flagStateID ) )
		{
			AnimationManager.SetAnimationToEndFrame( gameObject, "drawer-open" );
		}
	}

	public override void Behave()
	{
		if( behaveIsDone && !Engine.GetGameObjectsState().GetState( FLAG_STATE_ID.GAME_INTRO ) )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;

			StartCoroutine( ExamineDrawer() );
		}
	}

	private IEnumerator ExamineDrawer()
	{
		if( !Engine.GetGameObjectsState().GetState( flagStateID ) )
		{
			AnimationManager.PlayAnimation( gameObject, "drawer-open" );

			drawerSoundFX.pitch = Random.Range( 1.2f, 1.6f );
			drawerSoundFX.Play();

			yield return new WaitForSeconds( GetComponent< Animation >()[ "drawer-open" ].length );

			// Both branches stop the cinematic camera; only the dialogue differs, with drawer 2
			// holding clothes and drawer 1 empty.
			if( drawer == DRAWER.drawer_2 )
			{
				Engine.GetCameraManager().StopCinematicCameraAnimation();

				Engine.GetDialogBallon().Pop( "D11_DRAWER_CLOTHS" );
			}
			else
			{
				Engine.GetCameraManager().StopCinematicCameraAnimation();

				Engine.GetDialogBallon().Pop( "D11_DRAWER_EMPTY" );
			}
			// The flag is set only after the animation has finished and the dialogue has popped;
			// when closing, it is cleared before the wait.
			Engine.GetGameObjectsState().SetState( flagStateID );
		}
		else
		{
			AnimationManager.PlayAnimation( gameObject, "drawer-open", true );

			drawerSoundFX.pitch = Random.Range( 1.2f, 1.6f );
			drawerSoundFX.Play();

			Engine.GetGameObjectsState().UnsetState( flagStateID );

			yield return new WaitForSeconds( GetComponent< Animation >()[ "drawer-open" ].length );
		}

		IOManager.SaveGame();

		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
		behaveIsDone = true;
	}
}
