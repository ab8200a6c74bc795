/*
 * Drives the info overlay. Its buttons pass URL constants to URLManager.OpenURL, a mail button
 * calls URLManager.SendEmail, a credits button opens a sub-menu, and a close button returns to the
 * main menu. A version label is also filled in. Init must run before use, because it initialises
 * the credits menu and attaches every listener.
 */
using Brisatec.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class InfoMenu : OverlayMenu
    {
        #region INSPECTOR FIELDS
        [SerializeField]
        private OverlayMenu m_MainMenu;
        [SerializeField]
        private OverlayMenu creditsMenu;
        [SerializeField]
        private Button welverexButton;
        [SerializeField]
        private Button creditsButton;
        [SerializeField]
        private Button theBrisatecHomePageButton;
        [SerializeField]
        private Button ratingButton;
        [SerializeField]
        private Button facebookButton;
        [SerializeField]
        private Button twitterButton;
        [SerializeField]
        private Button askUsAnythingButton;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Text m_VersionText;
        #endregion

        #region INHERITANCE METHODS
        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            base.Init(onClose, onOpen);
            
            // Credits gets this menu's Open as its close callback and Close as its open callback,
            // so info and credits replace each other rather than stack.
            creditsMenu.Init(() => Open(), () => Close());

            welverexButton.onClick.AddListener(this.openWELVEREX);
            creditsButton.onClick.AddListener(this.openCredits);
            theBrisatecHomePageButton.onClick.AddListener(this.openTheBrisatecHomePageButton);
            ratingButton.onClick.AddListener(this.openRatingPage);
            facebookButton.onClick.AddListener(this.openFacebook);
            twitterButton.onClick.AddListener(this.openTwitter);
            askUsAnythingButton.onClick.AddListener(this.sendEMail);
            // Closing opens the main menu directly, because MainMenuManager gives this menu a null
            // close callback.
            closeButton.onClick.AddListener(() => {
                Close();
                m_MainMenu.Open();
            });

            // For example, with EDITION "Full" and VERSION "1.4" the label reads "Full v.1.4".
            m_VersionText.text = string.Format("{0} v.{1}", Engine.EDITION, Engine.VERSION);
            return this;
        }
        #endregion

        #region OUTBOUND FUNCTIONALLITIES

        private void openWELVEREX()
        {
            URLManager.OpenURL(URL.beyondthosehills);
        }

        private void openCredits()
        {
            creditsMenu.Open();
        }

        private void openTheBrisatecHomePageButton()
        {
            URLManager.OpenURL(URL.ZalvoNia);
        }

        private void openRatingPage()
        {
            URLManager.OpenURL(URL.RateApp);
        }

        private void openFacebook()
        {
            URLManager.OpenURL(URL.Facebook);
        }

        private void openTumblr()
        {
            URLManager.OpenURL(URL.Tumblr);
        }

        private void openTwitter()
        {
            URLManager.OpenURL(URL.Twitter);
        }

        private void sendEMail()
        {
            URLManager.SendEmail();
        }
        #endregion
    }
}
