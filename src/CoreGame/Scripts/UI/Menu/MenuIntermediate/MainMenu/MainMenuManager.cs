/*
 * Sets up the main menu on Awake. Each overlay gets callbacks that hide the main menu while it is
 * open; chapters and help also show it again on close. The main menu is then opened. The
 * close-menu input, subscribed in Awake and removed in OnDestroy, closes whichever listed overlays
 * are open and then the purchase menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Brisatec.Inputs;

namespace Brisatec.UI
{
    public class MainMenuManager: MonoBehaviour
    {
        // ------------ F I E L D S ------------
        #region FIELDS

        [SerializeField]
        private OverlayMenu mainMenu;
        [SerializeField]
        private OverlayMenu chaptersMenu;
        [SerializeField]
        private SettingsMenu mainMenuSettingsMenu;
        [SerializeField]
        private OverlayMenu helpMenu;
        [SerializeField]
        private OverlayMenu infoMenu;
        [SerializeField]
        private PurchaseMenu m_PurchaseMenu;

        private List<OverlayMenu> overlayMenus = new List<OverlayMenu>();
        #endregion

        #region METHODS
        private void Awake()
        {
            mainMenu.Init(null, null);
            chaptersMenu.Init(() => mainMenu.Open(), () => mainMenu.Close());
            mainMenuSettingsMenu.Init(null, () => mainMenu.Close());

            if (helpMenu != null) helpMenu.Init(() => mainMenu.Open(), () => mainMenu.Close());
            infoMenu.Init(null, () => mainMenu.Close());

            // The close input closes only chapters, settings and info; the main and help menus are
            // left alone.
            overlayMenus.AddRange(new OverlayMenu[] { chaptersMenu, mainMenuSettingsMenu, infoMenu });
            mainMenu.Open();

            InputManager.OnCloseMenu += this.closeMenu;
        }

        private void OnDestroy()
        {
            InputManager.OnCloseMenu -= this.closeMenu;
        }

        private void closeMenu()
        {
            for (int i = 0; i < this.overlayMenus.Count; i++)
            {
                if (this.overlayMenus[i].IsOpen)
                {
                    this.overlayMenus[i].Close();
                }
            }

            // PurchaseMenu.Close also opens the main menu, so while a purchase menu is assigned
            // the close input always brings the main menu back.
            if( m_PurchaseMenu != null)
            {
                m_PurchaseMenu.Close();
            }
        }
        #endregion
    }
}
