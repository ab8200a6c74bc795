/*
 * Wires the main menu's buttons to their actions and guards most of them with one busy flag,
 * m_MainMenuBehvaveIsDone, which the first accepted click clears so a second click cannot start
 * another action. The flag is set back to true through the open callback passed to the base Init,
 * so it recovers when this menu is opened again. Play either restores saved data and continues, or
 * starts the intro. The purchase menu opens from its button or from a SHOW_PURCHASE_PANEL message,
 * and OnDestroy removes the subscriptions made in Init.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class MainMenu : OverlayMenu
    {
        #region INSPECTOR FIELDS
        [SerializeField]
        private Button playButton;
        [SerializeField]
        private Text playButtonText;
        [SerializeField]
        private Button chaptersButton;
        [SerializeField]
        private Button m_PurchaseMenuButton;
        [SerializeField]
        private Button m_BuyFullVersionButton;
        [SerializeField]
        private Button achievementsButton;
        [SerializeField]
        private Button settingsButton;
        [SerializeField]
        private Button helpButton;
        [SerializeField]
        private Button creditsButton;
        [SerializeField]
        private Button exitButton;
        [SerializeField]
        private Button debugButton;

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

        [SerializeField]
        private GameObject m_LiteEditionUI;
        [SerializeField]
        private DataPrivacyButton m_DataPrivacyButton;

        #endregion

        #region FIELDS
        /// <summary>
        /// True means no menu action is in progress; guarded handlers clear it, and only the open
        /// callback built in Init sets it back.
        /// </summary>
        private bool m_MainMenuBehvaveIsDone = true;
        #endregion

        #region FUNCTIONS
        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            // The caller's onOpen runs first and then the flag is re-armed, so reopening this menu
            // makes the guarded buttons respond again.
            base.Init(onClose, new Action(() =>
            {
                if (onOpen != null)
                {
                    onOpen();
                }

                m_MainMenuBehvaveIsDone = true;
            }));

            if (playButton != null) playButton.onClick.AddListener(this.playGame);
            // If a chapters button is present, it is shown and the lite-edition UI is hidden.
            if (chaptersButton != null)
            {
                chaptersButton.onClick.AddListener(this.openChapters);
                chaptersButton.gameObject.SetActive(true);
                m_LiteEditionUI.SetActive(false);
            }
            // OnDestroy removes this observer along with the product status handler, so a
            // destroyed menu receives neither.
            Prime31.MessageKit.MessageKit.addObserver(ENGINE_EVENTS.SHOW_PURCHASE_PANEL, OpenPurchaseMenu);
            if(m_PurchaseMenuButton != null)
            {
                // The button is shown only while the product is not owned; UpdatePurchaseButton
                // keeps this in step when the status changes.
                m_PurchaseMenuButton.gameObject.SetActive(!Engine.HasProduct);
                Engine.OnProductStatusChange += UpdatePurchaseButton;

                m_PurchaseMenuButton.onClick.AddListener(OpenPurchaseMenu);
            }

            // This handler honours the busy flag but does not clear it, so opening the privacy
            // link leaves the other buttons usable.
            if(m_DataPrivacyButton != null) m_DataPrivacyButton.onClick.AddListener(() => 
            {
                if (m_MainMenuBehvaveIsDone)
                {
                    m_DataPrivacyButton.OpenDataPrivacyUrl();
                }
            });

            if (achievementsButton != null) achievementsButton.onClick.AddListener(openAchievements);
            if (settingsButton != null) settingsButton.onClick.AddListener(openSettings);
            if (helpButton != null) helpButton.onClick.AddListener(openHelp);
            if (creditsButton != null) creditsButton.onClick.AddListener(openInfo);
            if (exitButton != null) exitButton.onClick.AddListener(exitGame);
            if (m_BuyFullVersionButton != null) m_BuyFullVersionButton.gameObject.SetActive(false);

            debugButton.gameObject.SetActive(false);
            // Uses the same restore-file check as playGame, so the label matches what pressing
            // Play will do.
            if (playButtonText != null) playButtonText.text = IOManager.RestoreFileExists() ? Language.T("MENU_BUTTON_CONTINUE") : Language.T("MENU_BUTTON_NEW_GAME");
            return this;
        }

        void OnDestroy()
        {
            Prime31.MessageKit.MessageKit.removeObserver(ENGINE_EVENTS.SHOW_PURCHASE_PANEL, OpenPurchaseMenu);
            Engine.OnProductStatusChange -= UpdatePurchaseButton;
        }

        /// <summary>
        /// Runs through Engine.OnProductStatusChange and hides the purchase button once the product
        /// is owned.
        /// </summary>
        void UpdatePurchaseButton( bool hasProduct )
        {
            m_PurchaseMenuButton.gameObject.SetActive(!hasProduct);
        }

        private void buyiOSFullEdition()
        {
            if(!m_MainMenuBehvaveIsDone)
            {
                return;
            }
            URLManager.OpenURL(URL.AppStore_Universal);
        }
        #endregion

        #region LOAD GAME SCENE METHODSK
        /// <summary>
        /// Clears the flag and disables touch, and neither is restored here. There are three
        /// outcomes: a save whose restored scene is known continues there; a save that yields
        /// SCENE.NULL goes to LevelManager.CurrentLevel; no save starts LEVEL.INTRO. Only the first
        /// and last outcomes submit analytics.
        /// </summary>
        private void playGame()
        {
            if(!m_MainMenuBehvaveIsDone)
            {
                return;
            }
            m_MainMenuBehvaveIsDone = false;

            Engine.SetTouchEnabled(false);

            if (IOManager.RestoreFileExists())
            {
                SCENE currentScene = RestoreManager.RestoreGameData();
                if (currentScene != SCENE.NULL)
                {
                    WELVEREX_GameAnalytics.SubmitSettingsAnalytics(WELVEREX_GameAnalytics.SETTINGS_ANALYTICS.ContinueGame);
                    this.continueGame(currentScene);
                }
                else
                {
                    //< Backward compatibility
                    Engine.GetTaskManager().GoToLevel(LevelManager.CurrentLevel);
                }
            }
            else
            {
                WELVEREX_GameAnalytics.SubmitSettingsAnalytics(WELVEREX_GameAnalytics.SETTINGS_ANALYTICS.NewGame);
                Engine.GetTaskManager().GoToLevel(LEVEL.INTRO);
            }
        }

        /// <summary>
        /// Level resources are loaded before any transition. The mind palace scene is reached
        /// through the task manager as LEVEL_5, and every other scene by a direct scene change with
        /// the last argument true.
        /// </summary>
        private void continueGame(SCENE _scene)
        {
            LevelManager.LoadLevelsResources();

            if (_scene == SCENE.MIND_PALACE)
            {
                Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_5);
            }
            else
            {
                Engine.GetSceneManager().ChangeScene(_scene, LOCATION.DEFAULT_LOCATION, true);
            }
        }
        #endregion

        #region OTHER UI METHODS
        private void openChapters()
        {
            if(!m_MainMenuBehvaveIsDone)
            {
                return;
            }
            m_MainMenuBehvaveIsDone = false;

            chaptersMenu.Open();
        }

        /// <summary>
        /// Opens the Google Play Games achievements screen without checking or clearing the busy
        /// flag.
        /// </summary>
        private void openAchievements()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
        }

        private void openSettings()
        {
            if(!m_MainMenuBehvaveIsDone)
            {
                return;
            }
            m_MainMenuBehvaveIsDone = false;

            mainMenuSettingsMenu.Open();
        }

        /// <summary>
        /// Opens help without checking or clearing the busy flag.
        /// </summary>
        private void openHelp()
        {
            helpMenu.Open();
        }

        private void openInfo()
        {
            if(!m_MainMenuBehvaveIsDone)
            {
                return;
            }

            m_MainMenuBehvaveIsDone = false;
            infoMenu.Open();
        }

        /// <summary>
        /// Closes this menu before opening the purchase menu. Both the button and the message
        /// registered in Init reach this method, so both share the flag guard.
        /// </summary>
        private void OpenPurchaseMenu()
        {
            if(!m_MainMenuBehvaveIsDone)
            {
                return;
            }

            m_MainMenuBehvaveIsDone = false;
            Close();
            m_PurchaseMenu.Open();
        }

        private void exitGame()
        {
            if(!m_MainMenuBehvaveIsDone)
            {
                return;
            }
            m_MainMenuBehvaveIsDone = false;

            // Touch input is switched off before Application.Quit, and the cleared flag blocks the
            // other guarded buttons in the meantime.
            Engine.SetTouchEnabled(false);

            Application.Quit();
        }

        private void debugGame()
        {
            Engine.GetSceneManager().ChangeScene(SCENE.GOTO_MENU, LOCATION.DEFAULT_LOCATION, false);
        }
        #endregion
    }
}
