/*
 * Shows one chapter as a clickable panel that gets its image, title and number from chapter
 * settings. It shows either a lock or the title, depending on the level's status, and sends the
 * player into the level on click. The status is refreshed at Init, at Start and on the engine's
 * reset event, which Start subscribes to and OnDestroy removes.
 */
using Brisatec.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    [RequireComponent(typeof(Button))]
    public class ChapterPanel : MonoBehaviour
    {
        #region FIELDS
        [SerializeField]
        private LEVEL level;
        [SerializeField]
        private Transform chapterLock;
        [SerializeField]
        private Text m_ChapterNumber;
        [SerializeField]
        private Text chapterTitle;
        [SerializeField]
        private Image chapterImage;

        private bool m_BehaveIsDone = true;
        #endregion

        /// <summary>
        /// Returns this so the call can be chained. It refreshes the status right away, so a level
        /// assigned here shows correctly even if Start has already run.
        /// </summary>
        public ChapterPanel Init(LEVEL level, ChapterSettings chapterSettings)
        {
            this.level = level;
            this.chapterImage.sprite = chapterSettings.GetSprite(level);
            this.chapterTitle.text = chapterSettings.GetTitle(level).T();
            this.m_ChapterNumber.text = chapterSettings.GetNumberTitle(level);

            InitStatus();
            return this;
        }

        #region UNITY METHODS
        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(this.openChapter);
            InitStatus();

            Engine.onResetGame += InitStatus;
        }

        void OnDestroy()
        {
            Engine.onResetGame -= InitStatus;
        }

        #endregion

        #region
        private void InitStatus()
        {
            // A status of 1 counts as unlocked: the lock and number are hidden and the title is
            // shown. Any other value shows the lock and number instead. Title and number may be
            // unassigned, but the lock must be assigned.
            if (LevelManager.GetLevelStatus(this.level) == 1)
            {
                this.chapterLock.gameObject.SetActive(false);

                if(this.chapterTitle != null)  this.chapterTitle.gameObject.SetActive(true);
                if(this.m_ChapterNumber != null) this.m_ChapterNumber.gameObject.SetActive(false);
            }
            else
            {
                this.chapterLock.gameObject.SetActive(true);

                if (this.chapterTitle != null) this.chapterTitle.gameObject.SetActive(false);
                if (this.m_ChapterNumber != null) this.m_ChapterNumber.gameObject.SetActive(true);
            }
        }

        private void openChapter()
        {
            if(!m_BehaveIsDone)
            {
                return;
            }

            // The flag is cleared only for an unlocked level, so taps on a locked panel do nothing
            // and leave the panel clickable.
            if (LevelManager.GetLevelStatus(this.level) == 1)
            {
                m_BehaveIsDone = false;

                WELVEREX_GameAnalytics.SubmitChapterSelection(LevelManager.ChapterParseLevel(this.level));
                Engine.GetTaskManager().GoToLevel(this.level);
            }
        }
        #endregion
    }
}
