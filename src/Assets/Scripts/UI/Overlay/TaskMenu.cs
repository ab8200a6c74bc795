/*
 * Lists tasks as TaskItem rows cloned from a template and pooled for reuse. AddTask maps each TASK
 * to one row. Clear hides every active row and queues it for later AddTask calls, and CompleteTask
 * forwards to the row of a task already added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dorvoVan.UI;

namespace Brisatec.UI
{
    public class TaskMenu : OverlayMenu
    {
        [SerializeField]
        private HintButton hintButton;
        [SerializeField]
        private Button returnButton;
        [SerializeField]
        private TaskItem taskTemplate;
        [SerializeField]
        private Text taskHeader;
        [SerializeField]
        private Transform taskContainer;

        private Dictionary<TASK, TaskItem> activeTaskItems = new Dictionary<TASK, TaskItem>();
        private Queue<TaskItem> deactivatedTaskItems = new Queue<TaskItem>();

        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            base.Init(onClose, onOpen);
            returnButton.onClick.AddListener(() =>
            {
                Close();
            });
            // Hides the template itself; the rows are its clones.
            taskTemplate.Hide();
            return this;
        }

        public override void Open()
        {
            base.Open();
            if(hintButton != null)
            {
                hintButton.ClearHintMessage();
            }
        }

        public void Clear()
        {
            foreach (TASK item in activeTaskItems.Keys)
            {
                activeTaskItems[item].Hide();
                deactivatedTaskItems.Enqueue(activeTaskItems[item]);
            }
            activeTaskItems.Clear();
        }

        public void SetHeader(string header)
        {
            this.taskHeader.text = header;
        }

        public void AddTask(int taskIndex, TASK task)
        {
            // A task already listed is ignored, so repeated calls do not add duplicate rows.
            if (activeTaskItems.ContainsKey(task)) { return; }

            TaskItem taskItem;
            // Pooled rows from Clear are reused before new clones are instantiated under
            // taskContainer.
            if (deactivatedTaskItems.Count > 0)
            {
                taskItem = deactivatedTaskItems.Dequeue();
            }
            else
            {
                taskItem = Instantiate(taskTemplate, taskContainer.transform);
            }
            taskItem.Init(task, false);
            activeTaskItems.Add(task, taskItem);
        }

        public void CompleteTask(TASK task)
        {
            // The dictionary indexer throws KeyNotFoundException for a task that was never added
            // or was removed by Clear.
            activeTaskItems[task].CompleteTask();
        }
    }
}
