/*
 * Waits for the first finished tap or left-click release and then loads the scene whose build
 * index is in goToScene. The behaveIsDone flag is cleared before loading, so input in later frames
 * cannot start a second load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BetaMessageScene : MonoBehaviour {

    private bool behaveIsDone = true;
    public int goToScene;

    private void GoToScene(int scene)
    {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);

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

                    GoToScene(goToScene);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                behaveIsDone = false;

                GoToScene(goToScene);
            }
        }

    }
}
