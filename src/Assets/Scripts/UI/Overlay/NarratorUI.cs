/*
 * A positioned text panel that initialises itself with no callbacks and starts hidden. Show
 * optionally moves it to a transform's position, sets its text and opens it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class NarratorUI : OverlayMenu
    {
        [SerializeField]
        private Text m_Text;

        private void Awake()
        {
            Init(null, null);
            Hide();
        }

        public void Show(string messageId, Transform location = null)
        {
            if (location != null)
            {
                transform.position = location.position;
            }
            m_Text.text = Language.T(messageId);
            Open();
        }

        public void Hide()
        {
            Close();
        }
    }
}
