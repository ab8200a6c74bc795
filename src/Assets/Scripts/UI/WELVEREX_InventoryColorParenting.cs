/*
 * Hides the sprite, text mesh and collider while the linked inventory UI is locked and this object
 * opts in. Otherwise it runs the inherited _Update.
 */
using UnityEngine;

public class WELVEREX_InventoryColorParenting : WELVEREX_MessagePanelColorParenting
{
	public	WELVEREX_InventoryUI		inventoryUI ;
	public	bool				affectedByInventoryLocking	= false ;

	// Update is called once per frame
	void Update ()
	{

		// Short-circuit evaluation means inventoryUI is only read when affectedByInventoryLocking
		// is true, so it may stay unassigned when the flag is false.
		if ( affectedByInventoryLocking && inventoryUI.IsLocked () == true ) { 

			if ( thisSpriteRenderer != null ) {
				thisSpriteRenderer.enabled = false ;
			}

			if ( thisTextMeshRenderer != null ) {
				thisTextMeshRenderer.enabled = false ;
			}

			if ( thisCollider != null ) {
				thisCollider.enabled = false ;
			}

			return ;
		}

		_Update () ;

	}
}
