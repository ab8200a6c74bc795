/*
 * On click, restores a scene for the configured level from the file "Debug/" plus fileName and
 * changes to it at the default location.
 */
using Brisatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class LoadSceneButton : MonoBehaviour
    {
        [SerializeField]
        private string fileName;
        [SerializeField]
        private LEVEL level;
        [SerializeField]
        private Button button;

        private SCENE m_scene;
        private bool m_behaveIsDone = true;

        private void Awake()
        {
            button.onClick.AddListener(loadScene);
        }

        private void loadScene()
        {
            // The flag is cleared on the first click and nothing here sets it back, so each button
            // loads at most once.
            if (m_behaveIsDone)
            {
                m_behaveIsDone = false;
                m_scene = RestoreGameFromFile.RestoreGame(level, "Debug/" + fileName);
                Engine.GetSceneManager().ChangeScene(m_scene, LOCATION.DEFAULT_LOCATION, true);
            }
        }
    }
}
