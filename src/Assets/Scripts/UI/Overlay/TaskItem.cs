using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class TaskItem : MonoBehaviour
    {
        [SerializeField]
        private Text taskText;
        [SerializeField]
        private GameObject tick;

        public void Init(TASK task, bool completed)
        {
            taskText.text = Language.T(task.ToString() + "_TASK");
            tick.SetActive(completed);
            gameObject.SetActive(true);
        }

        public void CompleteTask()
        {
            tick.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
