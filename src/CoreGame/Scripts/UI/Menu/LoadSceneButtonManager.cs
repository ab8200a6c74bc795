/*
 * Wires the back button to a one-time change to the main menu scene, and starts the navigation
 * manager after a short delay.
 */
using dorvoVan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class LoadSceneButtonManager : MonoBehaviour
    {
        #region FIELDS

        [SerializeField]
        private UINavigationManager navigationManager;
        [SerializeField]
        private Button backButton;

        private bool m_behaveIsDone = true;

        #endregion

        #region UNITY METHODS

        private void Awake()
        {
            StartCoroutine(initNavigationManager());

            backButton.onClick.AddListener(this.exitGoToMenu);
        }

        #endregion


        #region FUNCTIONS

        System.Collections.IEnumerator initNavigationManager()
        {
            // The two end-of-frame waits push Init past the first two rendered frames. Init is
            // skipped when no navigation manager is assigned.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            if (navigationManager) navigationManager.Init();
        }

        private void exitGoToMenu()
        {
            // The flag drops on the first click, so repeated clicks request only one scene change.
            if (m_behaveIsDone)
            {
                m_behaveIsDone = false;
                Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false);
            }
        }

        #endregion
    }
}
