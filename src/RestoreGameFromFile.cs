using UnityEngine;

// Restores a game snapshot shipped with the game (Resources/SaveFiles/<fileName>), the way RestoreManager restores a save.
public static class RestoreGameFromFile
{
	public static SCENE RestoreGame(LEVEL level, string fileName)
	{
		LevelManager.CurrentLevel = level;
		Engine.GetGameObjectsState().InitStates();

		return RestoreManager.RestoreGameData(level, IOManager.RestoreGameSnapshot(fileName));
	}
}
