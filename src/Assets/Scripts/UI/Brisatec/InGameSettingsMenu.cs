/*
 * Settings menu used in game; closing it also reactivates mainButtons, which must be assigned
 * because Close uses it without a null check.
 */
using UnityEngine;

namespace Brisatec.UI
{
    public class InGameSettingsMenu : SettingsMenu
    {
        //-------------------------------------------------------------------
        [SerializeField]
        private GameObject mainButtons;
        //-------------------------------------------------------------------
        public override void Close(System.Action onClose)
        {
            base.Close(onClose);
            mainButtons.SetActive(true);
        }
        //-------------------------------------------------------------------
    }
}
