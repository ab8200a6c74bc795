/*
 * Adds a tutorial toggle to the settings menu that saves whenever it changes, plus a button that
 * hands over to the reset panel. The inherited close button also reopens the main menu panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class MainMenuSettingsMenu : SettingsMenu
    {
        #region FIELDS
        [SerializeField]
        private Toggle tutorialToggle;
        [SerializeField]
        private Button resetGameProgressButton;

        [SerializeField]
        private OverlayMenu m_MainMenuPanel;
        [SerializeField]
        private OverlayMenu m_ResetPanel;
        #endregion

        #region FUNCTIONS
        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            base.Init(onClose, onOpen);

            this.tutorialToggle.onValueChanged.AddListener(this.handleTutorial);
            this.resetGameProgressButton.onClick.AddListener(OpenResetPanel);
            closeButton.onClick.AddListener(()=> m_MainMenuPanel.Open());
            return this;
        }

        public override void CheckSettings()
        {
            base.CheckSettings();

            // Setting isOn fires onValueChanged only when the value actually changes; that runs
            // handleTutorial, which saves.
            this.tutorialToggle.isOn = Engine.IsTutorialEnabled();
        }

        private void handleTutorial(bool isOn)
        {
            Engine.SetTutorialEnabled(isOn);
            IOManager.SaveGame(LEVEL.SETTINGS);
        }

        private void OpenResetPanel()
        {
            // Opens the reset panel before closing this one. The reset panel reopens its settings
            // panel when it finishes.
            m_ResetPanel.Open();
            Close();
        }
        #endregion
    }
}
