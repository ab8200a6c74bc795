/*
 * Builds one chapter panel per entry in the assigned chapter settings by cloning a hidden
 * template, then wires the panels for directional navigation. Init runs the base setup and hooks
 * the close button before building. It skips building when no settings are assigned. The panels
 * form a horizontal ring, with the close button above them.
 */
using Brisatec.Settings;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class ChaptersMenu : OverlayMenu
    {
        #region FIELDS

        [Header("If Chapter Settinngs is missing will not auto-initialize chapter panels.")]
        [SerializeField]
        private ChapterSettings m_ChapterSettings;
        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private ChapterPanel chapterTemplate;
        [SerializeField]
        private Transform chapterContainer;

        /// <summary>
        /// InitializeChapters fills this list in settings order, and the list index is the index
        /// that setNavigationSettings uses.
        /// </summary>
        private List<ChapterPanel> chapterPanels = new List<ChapterPanel>();
        #endregion

        #region FUNCTIONS
        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            base.Init(onClose, onOpen);

            closeButton.onClick.AddListener(() => Close());

            if(m_ChapterSettings != null) InitializeChapters();
            return this;
        }

        void InitializeChapters()
        {
            // Clones copy the template's active state, so they stay hidden until their navigation
            // is wired at the end of this method.
            this.chapterTemplate.gameObject.SetActive(false);
            for (int i = 0; i < this.m_ChapterSettings.chapterInfoList.Count; i++)
            {
                this.chapterPanels.Add(Instantiate(this.chapterTemplate, this.chapterContainer).Init(this.m_ChapterSettings.chapterInfoList[i].Level, this.m_ChapterSettings));
            }

            // The wrap-around links are set first. With three panels, right from panel 2 goes to
            // panel 0 and left from panel 0 goes to panel 2. With one panel, both links point to
            // itself and the loop below does nothing.
            this.setNavigationSettings(chapterPanels.Count - 1, 0, NavigationOrientation.Right);
            this.setNavigationSettings(0, chapterPanels.Count - 1, NavigationOrientation.Left);

            for (int i = 0; i < this.chapterPanels.Count - 1; i++)
            {
                this.setNavigationSettings(i, i + 1, NavigationOrientation.Right);
                this.setNavigationSettings(i + 1, i, NavigationOrientation.Left);
            }

            // NAVIGATION
            Navigation closeButtonNavigation = this.closeButton.navigation;
            // At least one chapter entry is needed here, because panel 0 is indexed directly.
            closeButtonNavigation.selectOnDown = this.chapterPanels[0].GetComponent<Selectable>();
            this.closeButton.navigation = closeButtonNavigation;
            navigationManager.SetFirst(chapterPanels[0].GetComponent<dorvoVan.UI.UISelectable>());

            for (int i = 0; i < this.chapterPanels.Count; i++)
            {
                this.chapterPanels[i].gameObject.SetActive(true);
            }
        }

        private void setNavigationSettings(int a, int b, NavigationOrientation orientation)
        {
            // Navigation is a struct, so it is copied, edited and assigned back at the end;
            // editing the copy alone would change nothing on the panel.
            Navigation navigation = this.chapterPanels[a].GetComponent<Selectable>().navigation;

            if (orientation == NavigationOrientation.Right) navigation.selectOnRight = this.chapterPanels[b].GetComponent<Selectable>();
            if (orientation == NavigationOrientation.Left) navigation.selectOnLeft = this.chapterPanels[b].GetComponent<Selectable>();

            navigation.selectOnUp = this.closeButton;
            this.chapterPanels[a].GetComponent<Selectable>().navigation = navigation;
        }
        #endregion

        #region ENUMS
        private enum NavigationOrientation
        {
            Left,
            Right,
            Up,
            Down
        }

        #endregion
    }
}
