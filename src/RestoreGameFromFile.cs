using UnityEngine;

using System.Collections;

// Restores a game snapshot shipped with the game (Resources/SaveFiles/<fileName>), the way RestoreManager restores a save.
public static class RestoreGameFromFile
{
	public static SCENE RestoreGame(LEVEL level, string fileName)
	{
		SCENE scene = SCENE.NULL;

		LevelManager.CurrentLevel = level;

		Engine.GetTaskManager().Init(level);
		Engine.GetInventory().InitInventory();
		Engine.GetGameObjectsState().InitStates();

		ArrayList arrayList = IOManager.RestoreGameSnapshot(fileName);
		if(arrayList == null)
			return SCENE.NULL;

		float sceneTime = 0.0f;
		int sceneAskHint = 0;
		int sceneBlockedHint = 0;

		foreach(string data in arrayList)
		{
			string[] items = data.Split('#');
			switch(items[0])
			{
			case "SCENE" :
				scene = (SCENE)System.Enum.Parse(typeof(SCENE), items[1]);
				break;
			case "INV" :
				Engine.GetInventory().AddItem((INVENTORY_ITEM)System.Enum.Parse(typeof(INVENTORY_ITEM), items[1]), false);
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
		WELVEREX_GameAnalytics.TrackChapterBegin(sceneTime, sceneAskHint, sceneBlockedHint);
		#endregion

		return scene;
	}
}
