/*
 * Starts play from the main menu. If a restore file exists, it restores the saved data and resumes
 * the returned scene. Otherwise it logs a new-game analytics event and goes to the intro level.
 * Touch is turned off and behaveIsDone is cleared before any branch, and nothing here sets them
 * back.
 */
using UnityEngine;

public class ContinueButtonBehaviour : InteractiveObjectBehaviour
{
    private SCENE scene;

    private bool behaveIsDone = true;

    public override void Behave()
    {
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            if (IOManager.RestoreFileExists())
            {
                //Get scene name if game is finished
                scene = RestoreManager.RestoreGameData();

                // When RestoreGameData returns SCENE.NULL, play resumes at
                // LevelManager.CurrentLevel and the continue analytics event is skipped.
                if (scene == SCENE.NULL)
                {
                    Engine.GetTaskManager().GoToLevel(LevelManager.CurrentLevel);
                    return;
                }
                WELVEREX_GameAnalytics.SubmitSettingsAnalytics(WELVEREX_GameAnalytics.SETTINGS_ANALYTICS.ContinueGame);
                ContinueGame(scene);
            }
            else
            {                
                WELVEREX_GameAnalytics.SubmitSettingsAnalytics(WELVEREX_GameAnalytics.SETTINGS_ANALYTICS.NewGame);
                Engine.GetTaskManager().GoToLevel(LEVEL.INTRO);
            }
        }
    }

    private void ContinueGame(SCENE _scene)
    {
        LevelManager.LoadLevelsResources();

        // MIND_PALACE is entered through LEVEL_5 instead of a direct scene change; every other
        // scene is changed to directly.
        if (_scene == SCENE.MIND_PALACE)
        {
            Engine.GetTaskManager().GoToLevel(LEVEL.LEVEL_5);            
        }
        else
        {
            Engine.GetSceneManager().ChangeScene(_scene, LOCATION.DEFAULT_LOCATION, true);
        }
    }
}
