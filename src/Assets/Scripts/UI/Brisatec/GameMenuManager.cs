/*
 * Coordinates in-game overlay menus. It keeps one GameMenuState, opens a menu only when
 * CheckUIStatus allows it, and closes every other listed menu before toggling one. Awake registers
 * the manager with the inventory, wires the inventory and narrative menus to open and close
 * callbacks, and listens for the CLOSE_ALL_MENUS signal. Opening or closing the inventory posts
 * CHANGE_INVENTORY, switches the game state through Engine.TransitionCommand and toggles
 * background blur. Subclasses add platform menus and input bindings and extend overlayMenuList.
 */
using UnityEngine;
using Prime31.MessageKit;
using System.Collections.Generic;

using Brisatec.Inputs;
using Brisatec.Framework;

namespace Brisatec.UI
{
    public class GameMenuManager : MonoBehaviour
    {
        //-------------------------------------------------------------------
        [SerializeField]
        protected InventoryMenu inventoryMenu;

        [SerializeField]
        protected NarrativeMenu m_NarrativeMenu;
        //-------------------------------------------------------------------
        protected List<OverlayMenu>     overlayMenuList = new List<OverlayMenu>();
        //-------------------------------------------------------------------
        public GameMenuState State { get; set; }
        //-------------------------------------------------------------------
        protected virtual void Awake()
        {
            Engine.GetInventory().SetGameMenuManager(this);
            State = GameMenuState.None;

            // Inventory
            inventoryMenu.Init(OnCloseInventoryMenu, OnOpenInventoryMenu);
            // Going to the main menu from the inventory resets State directly.
            inventoryMenu.onGoToMainMenuAction = () =>
            {
                State = GameMenuState.None;
            };

            // The narrative menu is never added to this list, so closeOtherMenus and closeAllMenus
            // do not close it.
            overlayMenuList.Add(inventoryMenu);

            // Narrative 
            m_NarrativeMenu.Init(OnCloseNarrativeMenu, OnOpenNarrativeMenu);

            // Signals
            MessageKit.addObserver(Signals.CLOSE_ALL_MENUS, closeAllMenus);
        }
        //-------------------------------------------------------------------
        protected virtual void OnDestroy()
        {
            MessageKit.removeObserver(Signals.CLOSE_ALL_MENUS, closeAllMenus);
        }
        //-------------------------------------------------------------------
        protected virtual void toggleMenu (OverlayMenu overlayMenu, GameMenuState stateToChangeTo)
        {
            // The other menus are closed first, each given a callback that resets State to None.
            closeOtherMenus(overlayMenu);
            if(!overlayMenu.IsOpen)
            {
                if (CheckUIStatus(stateToChangeTo) == false)
                    return;

                State = stateToChangeTo;
                overlayMenu.Open();
            }
            else
            {
                // An open menu closes without any status check.
                overlayMenu.Close();
            }

        }
        //-------------------------------------------------------------------
        protected void closeOtherMenus(OverlayMenu overlayMenu)
        {
            for(int i = 0; i < overlayMenuList.Count; i++)
            {
                // The null check skips entries that are unassigned or destroyed, and the target
                // menu itself is left alone.
                if (overlayMenuList[i] != null && overlayMenuList[i] != overlayMenu)
                {
                    overlayMenuList[i].Close(() => 
                    {
                        State = GameMenuState.None;
                    });
                }
            }
        }
        //-------------------------------------------------------------------
        protected void closeAllMenus()
        {
            for (int i = 0; i < overlayMenuList.Count; i++)
            {
                if (overlayMenuList[i] != null)
                {
                    // Closed without a callback, unlike in closeOtherMenus.
                    overlayMenuList[i].Close();
                }
            }
        }
        //-------------------------------------------------------------------
        protected void toggleInventoryMenu()
        {
            toggleMenu(inventoryMenu, GameMenuState.Inventory);
        }
        //-------------------------------------------------------------------
        protected void OnOpenInventoryMenu()
        {
            MessageKit<bool>.post(Signals.CHANGE_INVENTORY, true);
            onOpenMenu();
        }
        //-------------------------------------------------------------------
        protected void OnCloseInventoryMenu()
        {
            MessageKit<bool>.post(Signals.CHANGE_INVENTORY, false);
            onCloseMenu();
        }
        //------------------------------------------------------------------
        protected void OnOpenNarrativeMenu()
        {
            // The narrative menu locks the camera and blurs the background, but unlike the other
            // menus it leaves State and the game state command unchanged.
            Engine.LockGameplayCamera();
            ToggleBlur(true);
        }
        //-------------------------------------------------------------------
        protected void OnCloseNarrativeMenu()
        {
            Engine.UnlockGameplayCamera();
            ToggleBlur(false);
        }
        //-------------------------------------------------------------------
        protected void onOpenMenu()
        {
            Engine.TransitionCommand(GameStateCommand.OpenInGameMenu);
            ToggleBlur(true);
        }
        //-------------------------------------------------------------------
        protected void onCloseMenu()
        {
            Engine.TransitionCommand(GameStateCommand.CloseInGameMenu);
            // Resetting State here lets CheckUIStatus allow the next menu to open.
            State = GameMenuState.None;
            ToggleBlur(false);
        }
        //-------------------------------------------------------------------
        protected void ToggleBlur(bool isActive)
        {
            MessageKit<bool>.post(Signals.BLUR_BACKGROUND, isActive);
        }
        //-------------------------------------------------------------------
        public bool CheckUIStatus(GameMenuState stateToChangeTo)
        {
            // The checks run in order and the first failure decides: touch must be enabled, the
            // interactivity mode must not be None, and the narrative menu must be closed.
            if (Engine.IsTouchEnabled() == false)
                return false;

            if (PlayerInteractivityManager.PlayerInteractivityMode == PlayerInteractivityMode.None)
                return false;

            if (m_NarrativeMenu.IsOpen == true)
                return false;

            // Escape and Inventory are blocked only in MainMenuUI mode; any other target, such as
            // Task, needs World or InGameUI mode. Example: opening Task while in MainMenuUI fails
            // here.
            if (stateToChangeTo == GameMenuState.Escape || stateToChangeTo == GameMenuState.Inventory)
            {
                if (PlayerInteractivityManager.PlayerInteractivityMode == PlayerInteractivityMode.MainMenuUI)
                    return false;
            }
            else
            {

                if(PlayerInteractivityManager.PlayerInteractivityMode != PlayerInteractivityMode.World
                    && PlayerInteractivityManager.PlayerInteractivityMode != PlayerInteractivityMode.InGameUI)
                    return false;
            }

            // Last, no menu may already own the UI.
            if (State != GameMenuState.None)
                return false;

            return true;
        }
        //-------------------------------------------------------------------
    }
}
