/*
 * Drives an inventory panel on top of the static WELVEREX_Inventory store: it adds and removes
 * items, re-renders the list, tracks a single selected item, and switches menu state through
 * GameMenuManager and Engine commands. SetGameMenuManager must be called before any open, close or
 * toggle, because those dereference the manager. Start subscribes to ITEM_RESETED to clear the
 * selection, and OnDestroy unsubscribes. Selecting an item raises onSelectItem and then closes the
 * panel, and the events let other components react to selection and animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Prime31.MessageKit;
using Brisatec.LUXBOX.Windows;
using Brisatec.UI;
using Brisatec.Framework;

[RequireComponent(typeof(UIController))]
public class WELVEREX_InventoryUI : WELVEREX_MessagePanelUI
{
	private GameMenuManager		gameMenuManager;

	/// <summary>
	/// INVENTORY_ITEM.NULL means nothing is selected, and SelectItem accepts a new item only in
	/// that state.
	/// </summary>
	private	INVENTORY_ITEM		selectedItem ;													//!< The selected item.

	/// <summary>
	/// This flag is only stored and read through IsLocked; none of this class's open, select or add
	/// methods check it.
	/// </summary>
	private bool				_isLocked	= false ;

	////////////////////////////////////////////////////////////////////////////

	#region DELEGATION

	public event System.Action<INVENTORY_ITEM> onSelectItem;											//!< Sends an item when selected.
	public event System.Action<INVENTORY_ITEM> onAddAndAnimateItem;									//!< Sends an item when we added one with the little item animation.
	public event System.Action onDeselectItem;														//!< When the item is deselected.

	
	#endregion

	public INVENTORY_ITEM GetSelectedItem( )
	{
		return selectedItem;
	}

	/// <summary>
	/// Delegates to SelectItem, so the call is ignored while another item is selected.
	/// </summary>
	public void SetSelectedItem( INVENTORY_ITEM item, Transform itemTrnsform )
	{
		SelectItem( item );
	}

	public void LockInventory () {
		_isLocked = true ;
	}

	public void UnlockInventory () {
		_isLocked = false ;
	}

	public bool IsLocked () {
		return _isLocked ;
	}

	public bool IsInventoryOpen()
	{
		if(messagePanelState == WELVEREX_MessagePanelUI.STATE.OPEN)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool IsItemExists( INVENTORY_ITEM item )
	{
		return WELVEREX_Inventory.HasItem( item );
	}


	////////////////////////////////////////////////////////////////////////////


	#region IGAME MESSAGE RECEIVER

	public void SetGameMenuManager( GameMenuManager manager )
	{
		// The first manager wins, and later calls are ignored.
		if ( gameMenuManager == null ) gameMenuManager = manager ;
	}

	#endregion
	
	////////////////////////////////////////////////////////////////////////////

	#region MONOBEHAVIOUR METHODS

	void Start()
	{
		_Start();

		// Set after the base setup, so other code can wait for it before using the panel.
		HasInitialized		= true;

		// Paired with the removal in OnDestroy, so the message stops reaching this object once it
		// is destroyed.
		MessageKit.addObserver(MessageType.ITEM_RESETED, this.ResetSelectedItem);
	}
	
	void OnDestroy()
	{
		MessageKit.removeObserver(MessageType.ITEM_RESETED, this.ResetSelectedItem);
	}

	private bool _hasInitialized = false;

    public bool HasInitialized
    {
        get { return _hasInitialized; }
        private set { _hasInitialized = value;  }
    }
	
	#endregion

	////////////////////////////////////////////////////////////////////////////

	#region PUBLIC METHODS

	//! Initialize the inventory with empty item ....
	public void InitInventory () {

		//! Delete all items
		foreach( INVENTORY_ITEM item in WELVEREX_Inventory.GetItemsAfterIndex ( 0 ) )
		{
			// The true flag re-renders the list after each item removed, before the store itself
			// is reset.
			RemoveItem ( item , true ) ;
		}
		
		WELVEREX_Inventory.InitInventory () ;
		
	}

	public void ToggleInventory () 
	{
		// Toggles only when no menu is active or the inventory itself is the active menu.
		if ( gameMenuManager.State != GameMenuState.None && gameMenuManager.State != GameMenuState.Inventory ) return ;

		if( IsOpen() == true )
		{
			StartCoroutine( CloseInventory() );	
		}
		else
		{
			StartCoroutine( OpenInventory() );	
		}
	}

	//! Open inventory panel
	private IEnumerator OpenInventory () {

		gameMenuManager.State = GameMenuState.Inventory ;
	
		Engine.TransitionCommand(GameStateCommand.OpenInGameMenu);
		Engine.SetTouchEnabled ( false ) ;

		// Opening clears any held selection, which also raises onDeselectItem.
		if ( selectedItem != INVENTORY_ITEM.NULL ) {
			ResetSelectedItem () ;
		}

		// StartCoroutine runs the body up to this yield at once, so the state changes above take
		// effect during the call.
		yield return null ;
		
	}

	private IEnumerator CloseInventory () {

		gameMenuManager.State = GameMenuState.None ;
		Engine.TransitionCommand(GameStateCommand.PlayMode);

		yield return null;
		
	}

	/// <summary>
	/// Makes the same changes as CloseInventory without going through a coroutine.
	/// </summary>
	public void CloseInventoryInstantly () {
		
		gameMenuManager.State = GameMenuState.None ;
		Engine.TransitionCommand(GameStateCommand.PlayMode);
		
	}

	public float AddItem ( INVENTORY_ITEM item ) {
		return AddItem ( item , true ) ;
	}

	public float AddItem ( INVENTORY_ITEM item , bool playAnimation ) {
		
		// Both paths return 0.0f; a NULL item is ignored.
		if ( item == INVENTORY_ITEM.NULL ) return 0.0f ;
		
		if ( playAnimation == true ) {
			// The animation event fires before the item is stored and the list re-rendered.
			if ( onAddAndAnimateItem != null ) {
				onAddAndAnimateItem ( item ) ;
			}
		}
		

		WELVEREX_Inventory.AddItem ( item ) ;
		WELVEREX_Inventory.RenderPermanentList () ;

		return 0.0f ;
	}
	
	//! Select an item
	public bool SelectItem ( INVENTORY_ITEM item ) {
		
		// If an item is already selected, nothing changes and false is returned; ResetSelectedItem
		// must run first.
		if ( selectedItem == INVENTORY_ITEM.NULL ) {
			if ( onSelectItem != null ) {
				onSelectItem ( item ) ;
			}
			
			selectedItem = item ;
			
			StartCoroutine ( CloseInventory () ) ;
			
			return true ;
		}
		
		return false ;
		
	}
	
	//! Reset selected item
	public void ResetSelectedItem () {

		if ( onDeselectItem != null ) {
			onDeselectItem () ;
		}

		selectedItem = INVENTORY_ITEM.NULL ;
		
	}
	
	public IEnumerator RejectSelectedItem () {
		
		// The rejection message is posted before the selection is cleared; the whole body runs on
		// the coroutine's first step.
		MessageKit.post ( MessageType.ITEM_REJECTED ) ;
		ResetSelectedItem () ;
		
		yield return null ;
		
	}
	
	//! Remove an item
	public bool RemoveItem ( INVENTORY_ITEM item ) {
						
		//! Destroy when task is valid
		if ( item == selectedItem ) {
			// Removing the selected item clears the selection without raising onDeselectItem.
			WELVEREX_Inventory.RemoveItem ( item ) ;
			WELVEREX_Inventory.RenderPermanentList () ;

			selectedItem = INVENTORY_ITEM.NULL ;

			return true ;
		} else
			return RemoveItem ( item , true ) ;
		
	}
	
	//! Remove an item with destroy option
	bool RemoveItem ( INVENTORY_ITEM item , bool destroy ) {

		// A return of -1 means the item was not found; the destroy flag only decides whether the
		// list is re-rendered.
		int itemIndex = WELVEREX_Inventory.RemoveItem ( item ) ;
		
		if ( itemIndex != -1 ) {
			
			if ( destroy == true ) {
				WELVEREX_Inventory.RenderPermanentList () ;
			}

			return true ;
		}
		
		return false ;
		
	}
	
	#endregion

}
