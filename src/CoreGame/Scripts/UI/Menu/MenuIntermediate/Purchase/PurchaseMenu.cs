/*
 * Shows a panel whose buy button starts an in-app purchase through the engine. Opening shows the
 * buy view if purchasing has initialised, and a network-failure view otherwise. Closing always
 * reopens the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class PurchaseMenu : MonoBehaviour
    {
        #region INSPECTOR FIELDS
        [SerializeField]
        private GameObject m_Panel;

        [SerializeField]
        private Button m_BuyButton;
        [SerializeField]
        private Button m_CloseButton;

        [SerializeField]
        private GameObject m_BuyPanel;
        [SerializeField]
        private GameObject m_NetworkFailurePanel;

        [SerializeField]
        private OverlayMenu m_MainMenu;
        #endregion
        
        private void Awake()
        {
            // The panel stays hidden until Open is called.
            m_Panel.SetActive(false);
            m_BuyButton.onClick.AddListener(Purchase);
            m_CloseButton.onClick.AddListener(Close);
        }

        void Purchase()
        {
            Engine.InitialisePurchase();
        }

        public void Open()
        {
            m_Panel.SetActive(true);
            // After Open, exactly one of the two sub-panels is active.
            m_BuyPanel.SetActive( Engine.IAPHasInitialized );
            m_NetworkFailurePanel.SetActive( !Engine.IAPHasInitialized );
        }

        public void Close()
        {
            m_Panel.SetActive(false);
            m_MainMenu.Open();
        }
    }
}
