using GooglePlayGames;

// The achievements' server side: Google Play Games, reached only with the player signed in.
public static class GameCenterManager
{
	public static void ResetAllAchievementsInServer()
	{
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			WELVEREX_AchievementManager.ResetServerResult(success);
		});
	}

	public static void SynchAchievementWithServer(WELVEREX_Achievement achievement)
	{
		string name = achievement.id.Substring(ApplicationInfo.AchievementsXMLPrefix.Length);
		ACHIEVEMENT_ID id = (ACHIEVEMENT_ID)System.Enum.Parse(typeof(ACHIEVEMENT_ID), name);
		PlayGamesPlatform.Instance.ReportProgress(id.ToGooglePlayId(), achievement.percentCompleted, ((bool success) => {}));
	}
}
