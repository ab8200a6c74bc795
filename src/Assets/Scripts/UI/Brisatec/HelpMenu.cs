/*
 * Overlay menu whose close button and Close override bring mainButtons back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class HelpMenu : OverlayMenu
    {
        //-------------------------------------------------------------------
        [SerializeField]
        private Button closeButon;

        [SerializeField]
        private GameObject mainButtons;

        //-------------------------------------------------------------------
        #region OverlayMenu methods

        public override OverlayMenu Init(System.Action onClose, System.Action onOpen)
        {
            base.Init(onClose, onOpen);

            // The button passes on the onClose given to Init, so closing from the button runs that
            // same callback.
            closeButon.onClick.AddListener(() =>
            {
                Close(onClose);
            });

            return this;
        }
        //-------------------------------------------------------------------
        public override void Close(System.Action onClose)
        {
            base.Close(onClose);

            // mainButtons is optional; when it is not assigned, only the base close runs.
            if(mainButtons != null)
            {
                mainButtons.SetActive(true);
            }
        }
        #endregion
    }
}
