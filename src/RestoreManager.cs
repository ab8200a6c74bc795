/*
 * Rebuilds a level's game state from saved text records and returns the scene to resume in. Both
 * shorter overloads funnel into the one taking an ArrayList. That overload resets the task manager
 * and inventory, then replays each "KEY#value" record into inventory, object state flags, tasks
 * and completed tasks. Three counters (duration, asked hints, blocked hints) are collected on the
 * way and passed to analytics when the loop ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;

using Prime31.MessageKit;


using WELVEREX.FX.WaterFX;

public static class RestoreManager
{
	/// <summary>
	/// This is static and is only written by a SCENE record. A restore whose records lack one
	/// returns the scene left by an earlier restore.
	/// </summary>
	static SCENE scene = SCENE.NULL;

	public static SCENE RestoreGameData()
	{
		return RestoreGameData (LevelManager.CurrentLevel);
	}

	public static SCENE RestoreGameData(LEVEL level)
	{
		return RestoreGameData(level, IOManager.RestoreGame (level));
	}

	public static SCENE RestoreGameData(LEVEL level, ArrayList arrayList)
	{
		Engine.GetTaskManager().Init(level);
		Engine.GetInventory ().InitInventory();
		
		string[] items = new string[2];
		int itemsIndex = 0;
		
		// Null records return SCENE.NULL after the tasks and inventory have already been reset,
		// and analytics is not called.
		if(arrayList == null) 
			return SCENE.NULL;
		
		float sceneTime = 0.0f;
		int sceneAskHint = 0;
		int sceneBlockedHint = 0;

		foreach(string data in arrayList)
		{
			// For example, "INV#X" splits into ["INV", "X"]. LOCATION and unknown keys are
			// skipped. Enum.Parse or float/int.Parse throws on a value it does not recognise,
			// which stops the restore partway through.
			items = data.Split(new char[1]{'#'});
			switch(items[0])
			{
			case "SCENE" :
				scene = (SCENE)System.Enum.Parse(typeof(SCENE), items[1]);
				break;
			case "LOCATION" :
				break;
			case "INV" :
				Engine.GetInventory().AddItem((INVENTORY_ITEM)System.Enum.Parse(typeof(INVENTORY_ITEM), items[1]), false);
				itemsIndex++;
				break;
			case "STATE" :
				Engine.GetGameObjectsState().SetState((FLAG_STATE_ID)System.Enum.Parse(typeof(FLAG_STATE_ID), items[1]));
				break;
			case "TASK" :
				Engine.GetTaskManager().AddTask((TASK)System.Enum.Parse(typeof(TASK), items[1]), false);
				break;
			case "COMPLETED_TASK" :
				Engine.GetTaskManager().CompleteTask((TASK)System.Enum.Parse(typeof(TASK), items[1]), false);
				break;
			case "GA_DURATION":
				sceneTime = float.Parse(items[1]);
				break;
			case "GA_ASK_HINT":
				sceneAskHint = int.Parse(items[1]);
				break;
			case "GA_BLOCKED_HINT":
				sceneBlockedHint = int.Parse(items[1]);
				break;
			default :
				break;
			}
		}
		#region GameAnalytics
		// Receives the last value read for each counter, or 0, 0 and 0 when the records hold none.
		WELVEREX_GameAnalytics.TrackChapterBegin(sceneTime, sceneAskHint, sceneBlockedHint);
		#endregion

		return scene; 
	}
}
