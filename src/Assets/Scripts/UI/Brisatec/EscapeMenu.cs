/*
 * An in-game pause menu that opens a help submenu and a settings submenu, returns to play, or
 * leaves for the main menu. When a submenu opens, the menu turns off its own navigation and hides
 * its button group. When the submenu closes, it restores navigation and shows the buttons again.
 * Init has to run before the buttons do anything, because it wires the child menus and the button
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class EscapeMenu : OverlayMenu
    {
        //-------------------------------------------------------------------
        [SerializeField]
        private OverlayMenu helpMenu;
        [SerializeField]
        private SettingsMenu inGameSettingsMenu;

        [SerializeField]
        private Button helpButton;
        [SerializeField]
        private Button settingsButton;
        [SerializeField]
        private Button mainMenuButton;
        [SerializeField]
        private Button returnButton;

        [SerializeField]
        private GameObject mainButtons;

        /// <summary>
        /// Passed to Close when the player goes to the main menu, so callers can react as the menu
        /// closes.
        /// </summary>
        public System.Action onGoToMainMenuAction;

        public SettingsMenu InGameSettingsMenu
        {
            get
            {
                return inGameSettingsMenu;
            }
        }

        public OverlayMenu HelpMenu
        {
            get
            {
                return helpMenu;
            }
        }
        //-------------------------------------------------------------------
        #region OverlayMenu Method
        public override OverlayMenu Init(System.Action onClose, System.Action onOpen)
        {
            base.Init(onClose, onOpen);
            // enableNavigation is passed in the onClose position and disableNavigation in the
            // onOpen position, so each submenu locks this menu while it is open.
            helpMenu.Init(enableNavigation, disableNavigation);
            inGameSettingsMenu.Init(enableNavigation, disableNavigation);

            helpButton.onClick.AddListener(openHelp);
            settingsButton.onClick.AddListener(openSettings);
            mainMenuButton.onClick.AddListener(openMainMenu);
            returnButton.onClick.AddListener(() =>
            {
                Close();
            });
            return this;
        }
        #endregion
        //-------------------------------------------------------------------
        void disableNavigation()
        {
            navigationManager.CanNavigate = false;
        }
        //-------------------------------------------------------------------
        void enableNavigation()
        {
            navigationManager.CanNavigate = true;
            // This restores the buttons hidden by openHelp or openSettings once a submenu closes.
            mainButtons.SetActive(true);
        }
        //-------------------------------------------------------------------
        void openHelp()
        {
            // The main buttons are hidden before the submenu opens, and the submenu's open
            // callback then disables navigation.
            mainButtons.SetActive(false);
            helpMenu.Open();
        }
        //-------------------------------------------------------------------
        void openSettings()
        {
            mainButtons.SetActive(false);
            inGameSettingsMenu.Open();
        }
        //-------------------------------------------------------------------
        void openMainMenu()
        {
            // The menu closes first, with the caller's action, and then the scene changes to the
            // main menu at its default location.
            Close(onGoToMainMenuAction);
            Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU,LOCATION.DEFAULT_LOCATION, true);
        }
        //-------------------------------------------------------------------
    }
}
