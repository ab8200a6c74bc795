/*
 * Runs a back button that either returns to the main menu or moves the camera and the background
 * camera back to a chapter location. Behave turns touch off and clears behaveIsDone, so further
 * taps are ignored while it runs. In TRANSLATE mode the TranslateToPoint coroutine turns both back
 * on once the wait ends; CHANGE_SCENE leaves them off while the scene changes.
 */
using UnityEngine;
using System.Collections;
using WELVEREX_MessagePanel;

public class BackButtonBehaviour : InteractiveObjectBehaviour
{
    public enum BACK_BUTTON_TYPE { CHANGE_SCENE, TRANSLATE }

    public BACK_BUTTON_TYPE backButtonType;
    public float lerpDuration = 1;
    public Transform lerpToTransform;
    public TransformLerpAnimation cameraTransformLerpAnim;
    public TransformLerpAnimation bgCameraTransformLerpAnim;
    public Transform bgCameraChapterLocation;

    public WELVEREX_MessagePanelUI panelToShow;

    private bool behaveIsDone = true;

    public override void Behave()
    {
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            if (backButtonType == BACK_BUTTON_TYPE.CHANGE_SCENE)
            {
                WELVEREX_MusicManager.StopAllMusic(3);
                Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, false);
            }
            else if (backButtonType == BACK_BUTTON_TYPE.TRANSLATE)
            {
                StartCoroutine(TranslateToPoint());            
            }
        }
    }

    private IEnumerator TranslateToPoint()
    {
        // The main camera moves for 1.3 times lerpDuration, so with the default of 1 it takes 1.3
        // s, while the background camera finishes at 1 s.
        cameraTransformLerpAnim.Lerp(lerpToTransform, lerpDuration + lerpDuration * .3f);
        bgCameraTransformLerpAnim.Lerp(bgCameraChapterLocation, lerpDuration);

        // The wait for the panel's returned duration comes before the 1.3× wait, so the two times
        // add up rather than overlap.
        if(panelToShow != null)
			yield return new WaitForSeconds( panelToShow.ShowMessage() );

        yield return new WaitForSeconds( lerpDuration + lerpDuration * .3f );

        Engine.SetTouchEnabled( true );
        behaveIsDone = true;
    }
}
