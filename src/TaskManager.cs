/*
 * Tracks the tasks added and completed in the current level and mirrors each one in taskPanelUI.
 * It queues "NEW#name" and "COMPLETED#name" messages that another part of the game reads through
 * GetTaskMessageFromQueue. It also moves the game between levels: GoToLevel resets inventory,
 * object states and tasks, sets the flags each level starts with, saves settings and then changes
 * scene. It registers itself with Engine in Awake, and Start clears everything.
 */
using UnityEngine;

using System.Collections;

using Prime31.MessageKit;

using Brisatec.UI;

using DG.Tweening;

public class TaskManager : MonoBehaviour {

	public TaskMenu taskPanelUI;
	
	/// <summary>
	/// Holds boxed TASK values, and Contains compares them by value, so a task is found however it
	/// was added.
	/// </summary>
	ArrayList taskArrayList = new ArrayList();
	ArrayList completedTaskArrayList = new ArrayList();
	
	/// <summary>
	/// The panel row for the next new task. It counts distinct tasks added since the last Init.
	/// </summary>
	int taskIndex;

	Queue showTaskMessageQueue = new Queue();

	GameObject taskTemporaryGameObject;

	void Awake()
	{
		Engine.SetTaskManager(this);
	}

	void Start () 
	{
		Init();
	}

	/// <summary>
	/// The level argument is ignored, and this behaves the same as Init().
	/// </summary>
	public void Init(LEVEL level)
	{
		Init ();
	}

	public void Init()
	{
		taskArrayList.Clear ();
		completedTaskArrayList.Clear ();
		taskPanelUI.Clear();
		taskIndex = 0;
	}

	public void AddTask(TASK task)
	{
		AddTask (task, true);
	}

	public void AddTask(TASK task, bool showMessage)
	{
		// A duplicate add creates no panel row and queues no message.
		if(!taskArrayList.Contains (task))
		{
			taskArrayList.Add(task);
			taskPanelUI.AddTask(taskIndex, task);
			taskIndex++;
			
			if(showMessage)
				showTaskMessageQueue.Enqueue("NEW#" + task.ToString ());
		}
	}
	
	public void CompleteTask(TASK task)
	{
		CompleteTask (task, true);
	}
	
	public void CompleteTask(TASK task, bool showMessage)
	{
		if(!completedTaskArrayList.Contains(task))
		{
			// Adds a task not seen before through the one-argument overload, so "NEW#X" is queued
			// even when showMessage is false. For example, restoring COMPLETED_TASK X with no
			// earlier TASK X queues "NEW#X" but not "COMPLETED#X".
			AddTask(task);

			completedTaskArrayList.Add(task);
			taskPanelUI.CompleteTask(task);
			
			if(showMessage)
			showTaskMessageQueue.Enqueue("COMPLETED#" + task.ToString ());
		}
	}

	/// <summary>
	/// Returns the oldest message first, and null once the queue is empty.
	/// </summary>
	public string GetTaskMessageFromQueue()
	{
		if(showTaskMessageQueue.Count > 0)
			return (string)showTaskMessageQueue.Dequeue ();
		return null;
	}

	public int GetCompletedArrayListSize()
	{
		return completedTaskArrayList.Count;
	}
	
	public string GetCompletedArrayListsItemToString(int i)
	{
		return ((TASK)completedTaskArrayList[i]).ToString();
	}

	public int GetArrayListSize()
	{
		return taskArrayList.Count;
	}
	
	public string GetArrayListsItemToString(int i)
	{
		return ((TASK)taskArrayList[i]).ToString();
	}

	public float ShowTaskPanel()
	{
        // Always 0 for now.
        return 0;
    }

	/// <summary>
	/// Moves from the current level to the next one, sending chapter analytics on some of the
	/// steps. LEVEL_7 and any level not listed here do nothing.
	/// </summary>
	public void NextLevel()
	{
		switch (LevelManager.CurrentLevel)
		{
		case LEVEL.INTRO :
			GoToLevel(LEVEL.LEVEL_1);
			break;
		case LEVEL.LEVEL_1 :
			WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Chapter01);
			GoToLevel(LEVEL.LEVEL_2);
			break;
		case LEVEL.LEVEL_2 :
			WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Chapter02);
			GoToLevel(LEVEL.LEVEL_3);
			break;
		case LEVEL.LEVEL_3 :
			GoToLevel (LEVEL.LEVEL_4);
			break;
		case LEVEL.LEVEL_4 :
			WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Chapter03);
			GoToLevel (LEVEL.LEVEL_5);
			break;
		case LEVEL.LEVEL_5:
			WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Interlude);
			GoToLevel (LEVEL.LEVEL_6);
			break;
		case LEVEL.LEVEL_6 :
			GoToLevel(LEVEL.LEVEL_7);
			break;
		}
	}

	public void GoToLevel(LEVEL _level)
	{
		// ROOM is the fallback for any level the switch does not name.
		SCENE scene = SCENE.ROOM;
		bool enableSaveGame = true;
		
		switch(_level)
		{
		case LEVEL.INTRO :
			scene = SCENE.TREE_OF_LIFE_INTRO;
			break;
		case LEVEL.LEVEL_1:
			WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter01_01Chap1Begin);
			scene = SCENE.ROOM;
			break;
		case LEVEL.LEVEL_2:
			WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter02_01Chap2Begin);
			scene = SCENE.CLIFF;
			break;
		case LEVEL.LEVEL_3:
			scene = SCENE.DESERT_RELICS;
			break;
		case LEVEL.LEVEL_4:
			WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_01Chap3Begin);
			scene = SCENE.DUMP;
			break;
		case LEVEL.LEVEL_5:
			scene = SCENE.MIND_PALACE;
			break;
		case LEVEL.LEVEL_6:
			scene = SCENE.DESERT_RELICS;
			break;
		case LEVEL.LEVEL_7:
			scene = SCENE.PLACE_OF_BIRTH;
			break;
		}

		// The new level is set and unlocked before inventory, states and tasks are reset, so later
		// resource loading and saving see the new level.
		LevelManager.CurrentLevel = _level;	
		LevelManager.UnlockCurrentLevel ();

		Engine.GetInventory().InitInventory();
		Engine.GetGameObjectsState().InitStates();

		WELVEREX_GameAnalytics.TrackChapterBegin(0.0f, 0, 0);

		if(_level == LEVEL.LEVEL_1)
		{
			Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.GAME_INTRO);
			Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2);
			Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY);
            Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S12_POND_DIRTY);

			// The intro cinematic is marked done unless the game is currently in CLIFF.
			if(Engine.GetSceneManager().GetCurrentScene() != SCENE.CLIFF)
				Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.GAME_INTRO_CINEMATIC_DONE);
				
		}
		if(_level == LEVEL.LEVEL_2)
		{
			Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2);
			Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S11_LAMP_ON);
			Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY);
            Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S17_MAGNET_LOCATION_1);
            Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S17_CAR_LOCATION_2);
		}
		if(_level == LEVEL.LEVEL_4)
		{
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S19_CHAPTER_3_FLASH_BACK);
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_MILK_VOLUME_0);
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_STONE_TAKEN);
			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_TRUST_ALTAR_STONE_TAKEN);
		}

		if(_level == LEVEL.LEVEL_6)
		{
			Engine.GetGameObjectsState().SetState (FLAG_STATE_ID.S00_CHAPTER_4_INTRO);
		}

		
		// Clears tasks after the flags are set, so the new level starts with no tasks.
		Engine.GetTaskManager().Init(_level);
		LevelManager.LoadLevelsResources ();
		
		// Saves under LEVEL.SETTINGS before any scene change begins.
		IOManager.SaveGame (LEVEL.SETTINGS);

		// LEVEL_5 goes to the interlude. Every other level changes scene at once with saving on.
		if(_level == LEVEL.LEVEL_5)
		{
			StartCoroutine(GoToInterlude());
		}
		else
			Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, enableSaveGame);
	}

	/// <summary>
	/// Waits for the duration Fade returns, then sets white as the colour for the next change. The
	/// scene manager resets it to black after that load.
	/// </summary>
	IEnumerator GoToInterlude()
	{
		yield return new WaitForSeconds(Engine.GetCameraManager().Fade(1.0f, 1.0f, Color.white));
		Engine.GetSceneManager().SetChangeSceneFadeColor(Color.white);
		Engine.GetSceneManager().ChangeScene(SCENE.MIND_PALACE, LOCATION.DEFAULT_LOCATION, true);
	}
}
