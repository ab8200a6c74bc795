/*
 * Closes the cinematic mask when triggered. Separately, on the first finished tap or left-click
 * release, it fades all music out over two seconds and changes to the main menu without saving.
 * behaveIsDone is cleared first, so this happens once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BetaOutroInit : InteractiveObjectBehaviour
{
    private bool behaveIsDone = true;

    public override void Behave()
    {
        Engine.GetCameraManager().CinematicMaskClose();
    }

    private void GoToMainMenu()
    {
        WELVEREX_MusicManager.StopAllMusic(2.0f);
        Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false);
    }

    void Update()
    {
        if (behaveIsDone)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    behaveIsDone = false;

                    GoToMainMenu();
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                behaveIsDone = false;

                GoToMainMenu();
            }
        }

    }


}
