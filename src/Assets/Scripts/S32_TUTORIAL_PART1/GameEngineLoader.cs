/*
 * Boots the game once the inventory reports that it has initialized. It keeps the screen awake and
 * restores saved settings. If any exist, it applies language, level progress, analytics,
 * look-axis, tutorial, tap-indicator and debugging options, initializes localization and
 * achievements, starts a Google Play Games sign-in and moves to the main menu behind a white fade.
 * With no saved settings, it writes default settings and starts the intro level behind a black
 * fade. Both paths wait out the splash duration first, then destroy the splash screen and this
 * loader's object. A separate helper handles a settings version change by patching or deleting
 * level saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameEngineLoader : MonoBehaviour
{
    [SerializeField]
    private GameObject splashScreen;

    [SerializeField]
    private Animator m_SplashScreenAnimator;

    [SerializeField]
    private float m_SplashScreenWaitDuration;

    private const string ENGINE_TAG = "Engine";
    private const string ENGINE_PATH = "Engine/_GAME ENGINE";
    private const string ENGINE_NAME = "_GAME ENGINE";
    private const int ANTIALIASING_OFF = 0;
    private const int ANTIALIASING_ON = 2;
    private const int TEXTURE_QUALITY_BEST = 0;
    private const int TEXTURE_QUALITY_FAIR = 1;
    private const int TEXTURE_QUALITY_LOW = 2;
    private const LANGUAGE DEFAULT_LANGUAGE = LANGUAGE.English;

    // Use this for initialization
    IEnumerator Start()
    {
        // Stops the device from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Checks once at each frame end, so settings are restored only after the inventory is
        // ready.
        while (!Engine.GetInventory().HasInitialized)
        {
            yield return new WaitForEndOfFrame();
        }

        Init();
    }

    private void Init()
    {
        // A null result is treated as a first launch.
        Dictionary<string, string> savedData = IOManager.RestoreSettings();

        if (savedData != null)
        {
            // LANGUAGE and LEVEL are read without a key check and must name enum members, or the
            // lookup or Enum.Parse throws.
            Language.SetLanguage((LANGUAGE)System.Enum.Parse(typeof(LANGUAGE), savedData["LANGUAGE"]));

            LevelManager.CurrentLevel = (LEVEL)System.Enum.Parse(typeof(LEVEL), savedData["LEVEL"]);

            // The loop bound is inclusive: with LevelsCount 5, levels 0 through 5 (six values) are
            // set, and any level not found in the file gets status 0.
            for (int i = 0; i <= LevelManager.LevelsCount; i++)
            {
                var requestedLevel = (LEVEL)i;

                string levelKey = requestedLevel.ToString();

                // Level keys are the enum member names, and their values are parsed as short.
                if (savedData.ContainsKey(levelKey))
                    LevelManager.SetLevelStatus(requestedLevel, short.Parse(savedData[levelKey]));
                else
                    LevelManager.SetLevelStatus(requestedLevel, 0);//New level
            }

            // Each optional key below falls back to a default when it is absent: analytics with no
            // last chapter, look axis not inverted, tutorial on, tap indicator on, debugging off.
            if (savedData.ContainsKey("GA_LAST_CHAPTER_SUBMITTED"))
                WELVEREX_GameAnalytics.Init(savedData["GA_LAST_CHAPTER_SUBMITTED"]);
            else
                WELVEREX_GameAnalytics.Init();

            if (savedData.ContainsKey("INVERT_LOOK_AXIS"))
                Engine.SetInvertLookAxis(bool.Parse(savedData["INVERT_LOOK_AXIS"]));
            else
                Engine.SetInvertLookAxis(false);

            if (savedData.ContainsKey("TUTORIAL"))
                Engine.SetTutorialEnabled(bool.Parse(savedData["TUTORIAL"]));
            else
                Engine.SetTutorialEnabled(true);

            if (savedData.ContainsKey("TAP_INDICATOR"))
                Engine.SetTapIndicatorEnabled(bool.Parse(savedData["TAP_INDICATOR"]));
            else
                Engine.SetTapIndicatorEnabled(true);

            if (savedData.ContainsKey("DEBUGGING_MODE"))
                Engine.SetDebuggingMode(bool.Parse(savedData["DEBUGGING_MODE"]));
            else
                Engine.SetDebuggingMode(false);

            // Localization and achievements are initialized after the language is set, the same
            // order as in StartNewGame.
            Language.Init(Language.ParseStringParameter.ParseBreakLineAsSpace);
            Language.LoadGlobalDictionary();
            WELVEREX_AchievementManager.Init();

            // The sign-in result is only logged; the move to the main menu below does not wait for
            // it.
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((result) =>
            {
                Debug.LogFormat("Authentication: {0}", result);
            });

            StartCoroutine(GoToMainMenu());
        }
        else
        {
            StartCoroutine(StartNewGame());
        }
    }

    /// <summary>
    /// Waits two frame ends, starts the splash animation, holds it for the configured duration and
    /// fades to white over one second before changing scene.
    /// </summary>
    private IEnumerator GoToMainMenu()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        m_SplashScreenAnimator.enabled = true;

        yield return new WaitForSeconds(m_SplashScreenWaitDuration);

        Engine.GetCameraManager().FadeIn(Color.white, 1f);
        yield return new WaitForSeconds(1.0f);

        // The scene change uses white for its own fade as well, matching the splash fade.
        Engine.GetSceneManager().SetChangeSceneFadeColor(Color.white);

        Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false);

        // Runs after the scene change is requested; it destroys this object, which also ends this
        // coroutine.
        hideSplashScreen();
    }

    /// <summary>
    /// First-launch path: it sets English, initializes level data and saves the settings entry
    /// before loading localization, achievements and analytics.
    /// </summary>
    private IEnumerator StartNewGame()
    {
        Language.SetLanguage(LANGUAGE.English);
        LevelManager.Init();
        IOManager.SaveGame(LEVEL.SETTINGS);
        Language.Init(Language.ParseStringParameter.ParseBreakLineAsSpace);
        Language.LoadGlobalDictionary();
        WELVEREX_AchievementManager.Init();
        WELVEREX_GameAnalytics.Init();

        Engine.SetTouchEnabled(false);

        yield return new WaitForSeconds(m_SplashScreenWaitDuration);

        Engine.GetCameraManager().FadeIn(Color.black, 1f);
        yield return new WaitForSeconds(1f);

        // Unlike the saved-settings path, this goes to the intro level through the task manager
        // instead of changing scene directly.
        Engine.GetTaskManager().GoToLevel(LEVEL.INTRO);

        hideSplashScreen();
    }

    /// <summary>
    /// Handles a changed settings file version. For "3.0" it deletes the level 1 or level 4 save
    /// when that is the current level, patches and re-saves the level 2 flags, saves the settings
    /// and shows the version message scene. Any other value goes straight to the main menu.
    /// </summary>
    private void ManageSettingFilesVersions(string currectSettingFileVersion)
    {
        Debug.LogWarning("NEW VERSION DETECTED");

        if (currectSettingFileVersion == "3.0")//Manage newly added game objects conflicts that are not part of a Relic event
        {
            if (LevelManager.CurrentLevel == LEVEL.LEVEL_1)
                IOManager.DeleteSaveGameFile(1);

            if (LevelManager.CurrentLevel == LEVEL.LEVEL_2)
            {
                // Loads the level 2 game state into the engine so that its flags can be read and
                // changed; the returned scene is passed back when saving.
                SCENE currentScene = RestoreManager.RestoreGameData();

                // Each supply flag that is already set also gets its hint flag set.
                if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_COFFEE_SUPPLY))
                    Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_COFFEE_SUPPLY_HINT);

                if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_WATER_SUPPLY))
                    Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_WATER_SUPPLY_HINT);

                //WORLK AROUND
                if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_COFFEE_DONE))
                {
                    // Once the coffee is done, both supply flags are cleared, undoing the step
                    // above for them; the hint flags stay set.
                    Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_COFFEE_SUPPLY);
                    Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_WATER_SUPPLY);

                    if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_COFFEE_CUP_TAKEN_COFFEE))
                    {
                        //Check the player is not already carring a cup
                        if (Engine.GetInventory().IsItemExists(INVENTORY_ITEM.CUP_COFFEE) ||
                            Engine.GetInventory().IsItemExists(INVENTORY_ITEM.CUP_EMPTY) ||
                            Engine.GetInventory().IsItemExists(INVENTORY_ITEM.CUP_WATER))
                        {
                            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY);
                        }
                    }
                }

                // Writes the patched flags back under level 2, together with the scene restored
                // above.
                IOManager.SaveGame(LEVEL.LEVEL_2, currentScene);//Save new values
            }
                
            if (LevelManager.CurrentLevel == LEVEL.LEVEL_4)
                IOManager.DeleteSaveGameFile(4);

			// Runs for every current level on the "3.0" path, after any level-specific fix.
			IOManager.SaveGame(LEVEL.SETTINGS);//Save current version

            Engine.GetSceneManager().ChangeScene(SCENE.VERSION_MESSAGE, LOCATION.DEFAULT_LOCATION, false);
        }
        else
        {
            Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false);
        }
    }

	/// <summary>
	/// Deactivates and immediately destroys the splash screen, then schedules this loader's object
	/// for destruction at the end of the frame.
	/// </summary>
	private void hideSplashScreen()
	{
        splashScreen.SetActive(false);
		DestroyImmediate(splashScreen);
		splashScreen = null;
		Destroy(this.gameObject);
	}
}
