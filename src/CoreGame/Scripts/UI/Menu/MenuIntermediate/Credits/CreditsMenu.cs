/*
 * Sets up the credits overlay: the callbacks go to base.Init, and the close button is wired to
 * Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class CreditsMenu : OverlayMenu
    {
        #region FIELDS
        [SerializeField]
        private Button closeButton;

        private List<ChapterPanel > chapterPanels = new List<ChapterPanel>();
        #endregion

        #region FUNCTIONS
        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            base.Init(onClose, onOpen);
            closeButton.onClick.AddListener(() => Close());

            return this;
        }
        #endregion
    }
}
