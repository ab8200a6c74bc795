/*
 * Base overlay menu that drives show and hide through an animator bool, sets up optional
 * navigation after a short delay, and tints chosen images from a scene setting. Init stores the
 * open and close callbacks that Open and Close later call.
 */
using System;
using System.Collections;
using System.Globalization;
using Brisatec.UI;
using UnityEngine;
using UnityEngine.UI;
using dorvoVan.UI;

namespace Brisatec.UI
{
    public class OverlayMenu : MonoBehaviour
    {
        private const string PANEL_COLOR_KEY = "PANEL_COLOR";

        [SerializeField]
        protected Animator animator;
        [SerializeField]
        protected GameObject panel;
        [SerializeField]
        protected UINavigationManager navigationManager;

        [Header("Add here the UI images you want to change color based on scene settings.")]
        [SerializeField]
        protected Image[] colorImages;

        protected Action onClose;
        protected Action onOpen;
        protected readonly int OPEN_MENU_BOOL_ANIM_ID = Animator.StringToHash("OpenMenuBool");

        private float colorH;

        public virtual OverlayMenu Init(Action onClose, Action onOpen)
        {
            this.onClose = onClose;
            this.onOpen = onOpen;
            return this;
        }

        public virtual void Open()
        {
            // Navigation is set up after two end-of-frame waits, which gives the opening layout
            // time to settle; Close stops this coroutine if the menu closes first.
            StartCoroutine(initNavigationManager());
            SetImagesColor();
            animator.SetBool(OPEN_MENU_BOOL_ANIM_ID, true);
            if (onOpen != null)
            {
                onOpen();
            }
        }

        private IEnumerator initNavigationManager()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            if (navigationManager != null)
            {
                navigationManager.Init();
            }
        }

        public virtual void Close(Action onClose = null)
        {
            StopAllCoroutines();
            if (navigationManager != null)
            {
                navigationManager.Reset();
            }
            animator.SetBool(OPEN_MENU_BOOL_ANIM_ID, false);
            // A callback passed to Close runs instead of the stored one, so at most one close
            // callback runs per call.
            if (onClose != null)
            {
                onClose();
            }
            else if (this.onClose != null)
            {
                this.onClose();
            }
        }

        public bool IsOpen
        {
            get
            {
                // Reports whether the panel is active in the scene, not the animator's open flag.
                return panel.activeInHierarchy;
            }
        }

        private void SetImagesColor()
        {
            if (colorImages == null || colorImages.Length == 0) return;
            Color backgroundColor = Color.black;
            // The hue is read from the Language table and parsed with the invariant culture. "0.5"
            // parses on every system, while "0,5" fails, and a failed parse or a missing key
            // leaves the images black.
            if (Language.ContainsKey(PANEL_COLOR_KEY) && float.TryParse(Language.T(PANEL_COLOR_KEY), NumberStyles.Float, CultureInfo.InvariantCulture, out colorH))
            {
                backgroundColor = WELVEREX_ColorConverter.ColorFromHSV(colorH, 1, 0.5f, 0.5f);
            }
            for (int i = 0; i < colorImages.Length; i++)
            {
                colorImages[i].color = backgroundColor;
            }
        }
    }
}
