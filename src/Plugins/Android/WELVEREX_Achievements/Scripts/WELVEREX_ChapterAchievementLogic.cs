// Each chapter achievement (CHAPTER_n_COMPLETED) has a progress bar: every achievement of the chapter adds its share,
// capped below 100 until the chapter's end reports the chapter achievement itself.
public static class WELVEREX_ChapterAchievementLogic
{
	private static readonly ACHIEVEMENT_ID[] chapter1Achievements = {
		ACHIEVEMENT_ID.UNLOCK_TRAP_DOOR, ACHIEVEMENT_ID.MUSIC_BOX, ACHIEVEMENT_ID.COFFEE_BEAN, ACHIEVEMENT_ID.MAKE_COFFEE,
		ACHIEVEMENT_ID.FISH_AND_WORM, ACHIEVEMENT_ID.PERSONAL_RAIN, ACHIEVEMENT_ID.CHANGE_WATER };

	private static readonly ACHIEVEMENT_ID[] chapter2Achievements = {
		ACHIEVEMENT_ID.FLUTE_FROM_REED, ACHIEVEMENT_ID.CALM_DOWN_BIRDY, ACHIEVEMENT_ID.BUSH_HUNGER, ACHIEVEMENT_ID.SCORE_OF_TRUST,
		ACHIEVEMENT_ID.SCORE_OF_PLAYTIME, ACHIEVEMENT_ID.SCORE_OF_SADNESS, ACHIEVEMENT_ID.RECOVER_ENERGY, ACHIEVEMENT_ID.GO_TO_DUMP };

	private static readonly ACHIEVEMENT_ID[] chapter3Achievements = {
		ACHIEVEMENT_ID.ELDER_MINIM, ACHIEVEMENT_ID.CATH_HAMSTER, ACHIEVEMENT_ID.CHEESE_MAKING, ACHIEVEMENT_ID.BEACH_STONE_PUZZLE,
		ACHIEVEMENT_ID.BUBBLE_PUZZLE, ACHIEVEMENT_ID.CYAN_STONE, ACHIEVEMENT_ID.GREEN_STONE, ACHIEVEMENT_ID.ORANGE_STONE,
		ACHIEVEMENT_ID.VOLCANO_HEART, ACHIEVEMENT_ID.MAGIC_ROOM_BRIDGE, ACHIEVEMENT_ID.BELLS_PUZZLE, ACHIEVEMENT_ID.ICE_BLOCK,
		ACHIEVEMENT_ID.SWEATER, ACHIEVEMENT_ID.TRUST, ACHIEVEMENT_ID.WORM_INNER_BEING, ACHIEVEMENT_ID.FEED_CATERPILLAR,
		ACHIEVEMENT_ID.TRANSITION, ACHIEVEMENT_ID.INNER_BEING };

	private static readonly ACHIEVEMENT_ID[] chapter4Achievements = {
		ACHIEVEMENT_ID.CAPSULE_VEHICLE, ACHIEVEMENT_ID.TEMPLE_PUZZLE, ACHIEVEMENT_ID.CALL_BIRDY };

	// Returns true when it has saved the achievement collection itself (through the chapter achievement's progress).
	public static bool CheckForChapterProgress(ACHIEVEMENT_ID id)
	{
		if (System.Array.IndexOf(chapter1Achievements, id) >= 0)
			return ReportChapterProgress(ACHIEVEMENT_ID.CHAPTER_1_COMPLETED, chapter1Achievements.Length);
		if (System.Array.IndexOf(chapter2Achievements, id) >= 0)
			return ReportChapterProgress(ACHIEVEMENT_ID.CHAPTER_2_COMPLETED, chapter2Achievements.Length);
		if (System.Array.IndexOf(chapter3Achievements, id) >= 0)
			return ReportChapterProgress(ACHIEVEMENT_ID.CHAPTER_3_COMPLETED, chapter3Achievements.Length);
		if (System.Array.IndexOf(chapter4Achievements, id) >= 0)
			return ReportChapterProgress(ACHIEVEMENT_ID.CHAPTER_4_COMPLETED, chapter4Achievements.Length);
		return false;
	}

	private static bool ReportChapterProgress(ACHIEVEMENT_ID chapterId, int chapterAchievementsCount)
	{
		string key = string.Format("{0}{1}", ApplicationInfo.AchievementsXMLPrefix, chapterId);
		foreach (var achievement in WELVEREX_AchievementManager.GetAchievements())
		{
			if (achievement.id == key)
			{
				if (achievement.completed)
					return false;

				WELVEREX_AchievementManager.ReportAchievementProgress(chapterId, 100.0 / chapterAchievementsCount);
				return true;
			}
		}
		return false;
	}
}
