using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

// The game's events for Unity Analytics: progress steps, menu and chapter choices, and each chapter completed (once)
// with its gameplay time and the hints asked and blocked in it, which the game file keeps between sessions.
public static class WELVEREX_GameAnalytics
{
    public enum GAME_PROGRESS
    {
        Intro_Begin,
        Intro_RailStation,
        Intro_Dump,
        Chapter01_01Chap1Begin,
        Chapter01_02GetGilly,
        Chapter01_03EmptyPond,
        Chapter01_04FillPond,
        Chapter02_01Chap2Begin,
        Chapter02_02WakeJo,
        Chapter02_03BobIntro,
        Chapter02_04Conversation,
        Chapter02_05FixEnergy,
        Chapter02_06RailStation,
        Chapter02_07Dump,
        Relics_Begin,
        Chapter03_01Chap3Begin,
        Chapter03_02VillageIntro,
        Chapter03_03MountainValley,
        Chapter03_04Volcano,
        Chapter03_05VolcanoHeart,
        Chapter03_06AllConstellationsReveald,
        Chapter03_07AllStonesCharged,
        Chapter03_CompanionshipConstellation,
        Mountains_TakeSweater,
        Mountains_WearSweater,
        Mountains_TakeHotStones,
        Mountains_TakeBucket,
        Mountains_IceBlockPuzzle,
        Interlude_InterludeBegin,
        Chapter04_Begin,
        Chapter04_HornPuzzle,
        Chapter04_TemplePuzzle,
        Chapter04_PlaceOfBirth
    }

    public enum SETTINGS_ANALYTICS
    {
        ContinueGame,
        NewGame,
        ResetGame
    }

    // The last chapter submitted (a CHAPTER's number, -1 for none), kept in the settings file.
    public static int lastChapterSubmitted = -1;

    // The current chapter's hints asked and hints blocked, kept in the game file.
    public static int askHintsPerChapter;
    public static int blockedHintsPerChapter;

    private static float gameplayDuration;
    private static float lastDurationTime;

    public static void Init()
    {
        lastChapterSubmitted = -1;
    }

    public static void Init(string lastChapter)
    {
        lastChapterSubmitted = int.Parse(lastChapter);
    }

    public static void SubmitGameProgress(GAME_PROGRESS progress)
    {
        Analytics.CustomEvent("GameProgress", new Dictionary<string, object> { { "progress", progress.ToString() } });
    }

    // A chapter is submitted once: only a chapter after the last one submitted.
    public static void SubmitChapterAnalytics(CHAPTER chapter)
    {
        if ((int)chapter <= lastChapterSubmitted)
        {
            return;
        }

        Analytics.CustomEvent("ChapterCompleted", new Dictionary<string, object>
        {
            { "chapter", chapter.ToString() },
            { "duration", AddGameplayDuration() },
            { "askHints", askHintsPerChapter },
            { "blockedHints", blockedHintsPerChapter }
        });

        lastChapterSubmitted = (int)chapter;
    }

    public static void SubmitChapterSelection(CHAPTER chapter)
    {
        Analytics.CustomEvent("ChapterSelection", new Dictionary<string, object> { { "chapter", chapter.ToString() } });
    }

    public static void SubmitSettingsAnalytics(SETTINGS_ANALYTICS settings)
    {
        Analytics.CustomEvent("Settings", new Dictionary<string, object> { { "action", settings.ToString() } });
    }

    // A chapter begins (counters at zero) or a saved game goes on (the counters the game file kept).
    public static void TrackChapterBegin(float time, int askHints, int blockedHints)
    {
        gameplayDuration = time;
        askHintsPerChapter = askHints;
        blockedHintsPerChapter = blockedHints;
        lastDurationTime = Time.time;
    }

    // A hint asked; blocked when the player has to wait for the next one.
    public static void TrackHintSystem(bool blocked)
    {
        askHintsPerChapter++;
        if (blocked)
        {
            blockedHintsPerChapter++;
        }
    }

    // Adds the time played since the last call (or the chapter's beginning) and returns the chapter's gameplay time.
    public static float AddGameplayDuration()
    {
        gameplayDuration += Time.time - lastDurationTime;
        lastDurationTime = Time.time;
        return gameplayDuration;
    }
}
