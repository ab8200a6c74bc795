using UnityEngine;

namespace WELVEREX_MessagePanel
{
    // A chapter's picture on the M0 start-chapter menu: the lock covers it until the chapter is unlocked.
    public class M0StartChapterPictureBehaviour : MonoBehaviour
    {
        public LEVEL level;
        public GameObject lockedPicture;

        void Start()
        {
            Init();
        }

        public void Init()
        {
            lockedPicture.SetActive(LevelManager.GetLevelStatus(level) != 1);
        }
    }
}
