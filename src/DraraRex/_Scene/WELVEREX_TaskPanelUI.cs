/*
 * Lays out task rows from a prefab, stacked downward, and keeps them in a list for teardown and in
 * a TASK-keyed dictionary for completion lookup. Init destroys the old rows and clears both
 * collections before the panel is reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class WELVEREX_TaskPanelUI : WELVEREX_MessagePanelUI
{
	public GameObject	taskPrefab;
	public Transform	taskInitLocation;
	public float yDistance;
	public TextMesh		headerTextMesh;
	
	private GameObject			taskTemporaryGameObject;
	private List<TaskUI>		taskUIList = new List<TaskUI>(); 
	private Dictionary<TASK, TaskUI>		taskUIDictionary = new Dictionary<TASK, TaskUI>(); 

	public void Init ()
	{
		foreach (TaskUI taskUI in taskUIList)
		{
			taskUI.DestroyTask();
		}
		taskUIList.Clear ();
		taskUIDictionary.Clear ();
	}

	// Show Message
	public float ShowTaskPanel ()
	{
		return ShowMessage(Color.black);
	}

	public void SetHeader (string header)
	{
		headerTextMesh.text = header;
	}

	public void AddTask (int taskIndex, TASK task)
	{
		// Each row sits taskIndex*yDistance below the start point, so index 2 with a yDistance of
		// 0.5 is one unit down.
		taskTemporaryGameObject = Instantiate (taskPrefab, taskInitLocation.position + Vector3.down*taskIndex*yDistance, Quaternion.identity);
		taskTemporaryGameObject.transform.parent = transform;
		taskTemporaryGameObject.GetComponent<TaskUI>().InitTask (task, false, this);

		taskUIList.Add (taskTemporaryGameObject.GetComponent<TaskUI>());
		// Dictionary.Add throws if the same task is added twice before Init clears it.
		taskUIDictionary.Add (task, taskTemporaryGameObject.GetComponent<TaskUI>());

	}

	public void CompleteTask (TASK task)
	{
		taskUIDictionary [task].CompleteTask ();
	}
}
