/*
 * Keeps the live achievement collection in static state and reports progress to the platform
 * services. Init must run first: it loads the bundled definitions, overlays any saved progress,
 * saves the merged result and creates the message queue. The reporting methods fill that queue and
 * GetAchievementMessageFromQueue drains it. Completions are queued for display and sent to Google
 * Play Games; incremental progress also goes to GameCenterManager.
 */
using System.Collections;
using UnityEngine;

public class WELVEREX_AchievementManager
{
	static WELVEREX_AchievementCollection achievementCollection;
	/// <summary>
	/// Saved progress read during Init, used only to seed achievementCollection.
	/// </summary>
	static WELVEREX_AchievementCollection achievementCollectionValues;
	
	static System.Collections.Queue showAchievementMessageQueue;
	
	public static bool Initialized { get; private set; }

	public static void Init()
	{
		achievementCollection = WELVEREX_AchievementCollection.LoadDataStructure();
		achievementCollectionValues = WELVEREX_AchievementCollection.LoadValues();
		if (achievementCollectionValues!=null)
		{
			achievementCollection.SetValuesFromOtherCollection(achievementCollectionValues);
		}
		// Saving at once writes the merged set, so definitions without saved progress enter the
		// file with their default values.
		achievementCollection.Save();
		
		showAchievementMessageQueue = new System.Collections.Queue();
		
		Initialized = true;
	}
	
	public static void SaveLocalAchievementCollection()
	{
		achievementCollection.Save();
	}
	
	/// <summary>
	/// Replaces the live collection with fresh definitions and overwrites the saved progress before
	/// asking the server to reset.
	/// </summary>
	public static void ResetAllAchievements()
	{
		achievementCollection = WELVEREX_AchievementCollection.LoadDataStructure();
		achievementCollection.Save();

		GameCenterManager.ResetAllAchievementsInServer();
	}

	public static bool ForceToResetServer()
	{
		return WELVEREX_AchievementCollection.forceGameCenterReset;
	}

	/// <summary>
	/// A failed server reset (false) sets the force flag so that ForceToResetServer returns true; a
	/// success clears it.
	/// </summary>
	public static void ResetServerResult(bool result)
	{
		WELVEREX_AchievementCollection.forceGameCenterReset = !result;
	}

	public static WELVEREX_Achievement[] GetAchievements()
	{
		return achievementCollection.achievementArray;
	}
	
	public static string GetAchievementMessageFromQueue()
	{
		if (showAchievementMessageQueue.Count>0)
		{
			return (string)showAchievementMessageQueue.Dequeue();
		}
		
		return null;
	}

	public static void ReportAchievementProgress(ACHIEVEMENT_ID id)
	{
		// Before Init, reports are dropped without a message.
		if(achievementCollection == null)
			return;

		WELVEREX_Achievement achievement = achievementCollection.GetAchievement(id);
		
		if(achievement == null)
		{
			Debug.LogWarning("GET ACHIEVEMENT ERROR :: "+id.ToString());
			return;
		}
		
		// Completed achievements are not reported again, so each one is queued for display at most
		// once.
		if (achievement.completed)
			return;

		achievement.percentCompleted = 100.0;
		achievement.completed = true;
		// The local save happens here only when the chapter check returns false.
		if (!WELVEREX_ChapterAchievementLogic.CheckForChapterProgress(id))
		{
			achievementCollection.Save();
		}
		// The queued value is the prefixed XML id, not the enum name.
		showAchievementMessageQueue.Enqueue(achievement.id);

		GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(id.ToGooglePlayId(), 100.0, ((bool success) => {}));
	}

	public static void ReportAchievementProgress(ACHIEVEMENT_ID id, double additionalProgress)
	{
		if (achievementCollection == null)
			return;

		WELVEREX_Achievement achievement = achievementCollection.GetAchievement(id);
		
		if (achievement == null)
			return;

		if (achievement.completed)
			return;

		achievement.percentCompleted += additionalProgress;

		// Incremental progress is capped short of completion: 90 plus 15 gives 105, which is set
		// to 95, and completed stays false.
		if (achievement.percentCompleted > 99.99)
			achievement.percentCompleted = 95.0;

		achievementCollection.Save();
		GameCenterManager.SynchAchievementWithServer(achievement);

		// Google Play is incremented by one step per call, whatever additionalProgress is.
		GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(id.ToGooglePlayId(), 1, ((bool success) => {}));
	}
	
}
