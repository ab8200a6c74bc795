/*
 * A text panel with a header, a body and a tinted image, which other code opens through the static
 * ShowMessage. ShowMessage forwards to the instance that last ran Init. IsPanelOpen exposes
 * whether that instance is open, and LeftMessageBox holds back its messages while it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class NarrativeMenu : OverlayMenu
    {
        [SerializeField]
        private Text m_HeaderText;
        [SerializeField]
        private Text m_BodyText;
        [SerializeField]
        private Image m_Image;
        [SerializeField]
        private Button m_CloseButton;

        private static NarrativeMenu s_Instance;
        private Action m_CloseAction;

        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            base.Init(onClose, onOpen);
            s_Instance = this;
            m_CloseButton.onClick.AddListener(() => Close(OnClose));
            return this;
        }

        public static float ShowMessage(string headerID, string bodyID, Color backgroundColor, Action onClose = null)
        {
            if (s_Instance != null)
            {
                // Returns Show's fixed 0.3 when an instance exists, and otherwise 0 with nothing
                // shown.
                return s_Instance.Show(headerID, bodyID, backgroundColor, onClose);
            }
            return 0;
        }

        public static bool IsPanelOpen
        {
            get
            {
                return s_Instance != null && s_Instance.IsOpen;
            }
        }

        public float Show(string headerID, string bodyID, Color backgroundColor, Action onClose = null)
        {
            m_HeaderText.text = Language.T(headerID);
            m_BodyText.text = Language.T(bodyID);
            // Only the RGB of backgroundColor is used; the image keeps its own alpha.
            m_Image.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, m_Image.color.a);
            // Each Show replaces the stored callback, so only the latest caller is notified when
            // the close button runs OnClose.
            m_CloseAction = onClose;
            Open();
            return 0.3f;
        }

        private void OnClose()
        {
            Close();
            if (m_CloseAction != null)
            {
                m_CloseAction();
            }
        }
    }
}
