/*
 * Tracks collected items in a live list and copies them into a snapshot list on request. Saving
 * reads the snapshot through GetItemsCount and GetItemNameAtIndex. Gameplay queries and edits the
 * live list and is notified through the add and remove events.
 */
using UnityEngine;
using System.Collections.Generic;

public static class WELVEREX_Inventory {
	
	private	static List<INVENTORY_ITEM> inventoryList = new List<INVENTORY_ITEM>();
	private	static List<INVENTORY_ITEM> permanentInventoryList = new List<INVENTORY_ITEM>();

	public static System.Action<INVENTORY_ITEM>		OnAddItem;
	public static System.Action<INVENTORY_ITEM>		OnRemoveItem;

	public static void InitInventory () {

		inventoryList.Clear () ;
		permanentInventoryList.Clear () ;

	}
	
	/// <summary>
	/// Copies the live list into the snapshot, so save files reflect the inventory as of this call.
	/// </summary>
	public static void RenderPermanentList () {
		permanentInventoryList.Clear() ;
		foreach ( INVENTORY_ITEM item in inventoryList ) {
			permanentInventoryList.Add ( item ) ;
		}
	}

	public static int GetItemsCount () {

		return permanentInventoryList.Count ;

	}
	
	public static string GetItemNameAtIndex ( int i ) {

		return permanentInventoryList[i].ToString () ;

	}

	public static bool HasItem ( INVENTORY_ITEM item ) {

		return inventoryList.Contains ( item ) ;

	}

	//! Add an item to the inventory
	public static bool AddItem ( INVENTORY_ITEM item ) {
		
		// Duplicates are rejected with false, and no event fires for them.
		if ( inventoryList.Contains ( item ) ) return false ;	
		
		inventoryList.Add ( item ) ;

		if ( OnAddItem != null ) {
			OnAddItem ( item );
		}

		return true ;

	}

	//! Remove an item from the inventory
	public static int RemoveItem ( INVENTORY_ITEM item ) {

		int itemIndex = inventoryList.IndexOf(item) ;

		if ( itemIndex != -1 ) {
			if( inventoryList.Remove ( item ) == true ) {
				if ( OnRemoveItem != null )
				{
					OnRemoveItem(item);
				}
				return itemIndex ;
			}
		}
		
		return -1 ;

	}

	//! Get all items after specified index
	public static List<INVENTORY_ITEM> GetItemsAfterIndex ( int index ) {
		
		return inventoryList.GetRange ( index , inventoryList.Count - index ) ;

	}

	public static int GetInventorySize () {

		return inventoryList.Count ;

	}

}
