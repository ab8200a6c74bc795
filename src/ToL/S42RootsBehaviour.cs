/*
 * Handles the tree roots. Tapping them shows a line of dialog, and using an inventory item on them
 * branches on that item. An empty stone cup gets a line and is handed back. A filled cup is
 * swapped for an empty one and the blossom cinematic plays while the leaf blossoms; then the
 * blossom flag is set and saved and the default camera returns. Touch is disabled on entry and
 * re-enabled at the end of each branch.
 */
using UnityEngine;
using System.Collections;

public class S42RootsBehaviour : InteractiveObjectBehaviour 
{	
	public S42LeafBehaviour leafBehaviour;
	
	public CinematicCameraController cccLeadBlossom;
	public CinematicCameraController cccDefault;
	
	public AudioSource pourBowlAudioSource;
	
	public override void Behave()
	{
		Engine.GetDialogBallon().Pop( "ROOTS_EXAMINE" );
	}

	public override void InventoryItemInteractionBehave( INVENTORY_ITEM selectedItem )
	{
		Engine.SetTouchEnabled( false );
		
		if( selectedItem == INVENTORY_ITEM.STONE_CUP_EMPTY )
		{
			StartCoroutine( EmptyStoneCup() );
		}
		else if( selectedItem == INVENTORY_ITEM.STONE_CUP_LIQUID )
		{
			StartCoroutine( LeafBlossom() );
		}
		else
		{
			// Touch comes back at once without waiting for the reject coroutine, unlike the
			// empty-cup branch, which waits for it.
			StartCoroutine( Engine.GetInventory().RejectSelectedItem() );
			Engine.SetTouchEnabled( true );
		}			
	}
	
	IEnumerator EmptyStoneCup()
	{
		Engine.GetDialogBallon().Pop( "D42_EMPTY_BOWL" );
		
		yield return StartCoroutine( Engine.GetInventory().RejectSelectedItem() );
		
		Engine.SetTouchEnabled( true );
	}
	
	IEnumerator LeafBlossom()
	{
		pourBowlAudioSource.Play();
		
		Engine.GetInventory().RemoveItem( INVENTORY_ITEM.STONE_CUP_LIQUID );
		
		Engine.GetInventory().AddItem( INVENTORY_ITEM.STONE_CUP_EMPTY );
		
		Engine.GetCameraManager().CinematicMaskOpen();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccLeadBlossom );
							
		yield return new WaitForSeconds( cccLeadBlossom.duration );
		
		// Blosssom returns its growth duration, so the flag is saved only after the leaf has
		// finished growing.
		yield return new WaitForSeconds( leafBehaviour.Blosssom() );
		
		Engine.GetGameObjectsState().SetState( FLAG_STATE_ID.S42_LEAF_BLOSSMED );
		IOManager.SaveGame();
		
		Engine.GetCameraManager().StartCinematicCameraAnimation( cccDefault );
		yield return new WaitForSeconds( cccDefault.duration );
		
		Engine.SetTouchEnabled( true );
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
