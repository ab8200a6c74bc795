/*
 * Adds the desktop escape and task menus to the base manager and binds them and the inventory to
 * InputManager events, with both inventory events calling the same toggle. While the escape menu
 * is the current state, other toggles are ignored, and the escape key backs out one level at a
 * time.
 */
using UnityEngine;

using Brisatec.Inputs;

namespace Brisatec.UI
{
    public class GameMenuManagerDesktop : GameMenuManager
    {
        //-------------------------------------------------------------------
        [SerializeField]
        protected EscapeMenu    escapeMenu;
        [SerializeField]
        protected OverlayMenu   taskMenu;
        //-------------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();

            // Appended after the inventory menu, so closeOtherMenus and closeAllMenus cover these
            // menus too.
            overlayMenuList.AddRange(new OverlayMenu[]{escapeMenu, taskMenu});

            // Input
            InputManager.OnEscapeMenuToggle += toggleEscapeMenu;
            InputManager.OnTaskMenuToggle += toggleTaskMenu;
            InputManager.OnInventoryMenuHotkeyToggle += toggleInventoryMenu;
            InputManager.OnInventoryMenuToggle += toggleInventoryMenu;

            // Both menus use the generic in-game menu callbacks, so they change the game state and
            // the blur but post no CHANGE_INVENTORY.
            escapeMenu.Init(onCloseMenu, onOpenMenu);
            escapeMenu.onGoToMainMenuAction = () =>
            {
                State = GameMenuState.None;
            };

            taskMenu.Init(onCloseMenu, onOpenMenu);
        }
        //-------------------------------------------------------------------
        protected override void OnDestroy()
        {
            base.OnDestroy();

            InputManager.OnEscapeMenuToggle -= toggleEscapeMenu;
            InputManager.OnTaskMenuToggle -= toggleTaskMenu;

            InputManager.OnInventoryMenuHotkeyToggle -= toggleInventoryMenu;
            InputManager.OnInventoryMenuToggle -= toggleInventoryMenu;

        }
        //-------------------------------------------------------------------
        protected override void toggleMenu(OverlayMenu overlayMenu, GameMenuState stateToChangeTo)
        {
           // Example: pressing the task key while the escape menu is open does nothing.
           if(State == GameMenuState.Escape && overlayMenu != escapeMenu)
           {
                return;
           }

            base.toggleMenu(overlayMenu, stateToChangeTo);

        }
        //-------------------------------------------------------------------
        void toggleEscapeMenu()
        {
            // With any menu open, the settings submenu closes first, then the help submenu, and
            // only after that are all menus closed.
            if (State != GameMenuState.None)
            {
                if (escapeMenu.InGameSettingsMenu.IsOpen)
                    escapeMenu.InGameSettingsMenu.Close();

                else if (escapeMenu.HelpMenu.IsOpen )
                    escapeMenu.HelpMenu.Close();
                else
                    closeAllMenus();
            }
            else
            {
                toggleMenu(escapeMenu, GameMenuState.Escape);
            }

        }
        //-------------------------------------------------------------------
        void toggleTaskMenu()
        {
            toggleMenu(taskMenu, GameMenuState.Task);
        }
        //-------------------------------------------------------------------
    }
}
