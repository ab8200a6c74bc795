/*
 * Overlay menu with a single close button wired up in Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class HintMenu : OverlayMenu
    {
        //-------------------------------------------------------------------
        [SerializeField]
        private Button m_CloseButton;
        //-------------------------------------------------------------------
        #region OverlayMenu methods
        public override OverlayMenu Init(System.Action onClose, System.Action onOpen)
        {
            base.Init(onClose, onOpen);

            // Calls the parameterless Close overload instead of passing on the onClose given to
            // Init.
            m_CloseButton.onClick.AddListener(()=>
            {
                Close();
            });

            return this;
        }
        #endregion
        //-------------------------------------------------------------------
    }
}
