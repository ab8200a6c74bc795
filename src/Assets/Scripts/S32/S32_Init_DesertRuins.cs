/*
 * Chooses the arrival sequence when the desert ruins scene starts. A pending chapter four intro
 * comes first, then arrival from the temple, then the default camera sweep. Each branch opens the
 * cinematic mask, fades out and plays a camera animation. The intro branch also moves the player
 * off the arriving capsule and records that the intro is done.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Behaviours/S32-Desert Ruins/S32_Init_DesertRuins")]
public class S32_Init_DesertRuins : InteractiveObjectBehaviour
{
    public CinematicCameraController cccChapter4Intro;
    public CinematicCameraController cccDefault;
    public CinematicCameraController cccFromTemple;
    public S32CapsuleBehaviour capsuleBehaviour;
    public CharacterMotionController pathFromCapsule;
    public CharacterMotionController pathFromTemple;

    public override void Behave()
    {
		// Behave asks the scene manager not to fade, and each branch calls the camera manager's
		// FadeOut itself once the camera is in place.
		Engine.GetSceneManager().PreventFadeOut();
		Engine.SetActiveCamera(Engine.GetPlayerCamera());

        // The intro needs its start flag set and its done flag clear. Once Chapter4Intro sets
        // DONE, later loads fall through to the other branches.
        if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CHAPTER_4_INTRO) &&
           !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CHAPTER_4_INTRO_DONE) )
        {
            StartCoroutine(Chapter4Intro());
        }
        else if(Engine.GetSceneManager().GetPrevScene() == SCENE.TEMPLE_ROOM)
        {
            StartCoroutine(FromTemple());
        }
        else
        {
            StartCoroutine(Default());
        }
    }
    
    /// <summary>
    /// Plays the default sweep, holds 2 seconds, waits for the duration FadeInBlack returns, then
    /// loads the beta outro message scene.
    /// </summary>
    private IEnumerator BetaIntro()
    {
		Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().FadeOut();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccDefault);
        yield return new WaitForSeconds(cccDefault.duration);
        yield return new WaitForSeconds(2.0f);     

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack(2.0f));
        Engine.GetSceneManager().ChangeScene(SCENE.BETA_OUTRO_MESSAGE, LOCATION.DEFAULT_LOCATION, false);  
    }
    
    private IEnumerator Default()
    {
		WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.RELICS_LOOP, 0.5f, 0.0f, 0.0f, true, true).FadeIn(5.0f);
        // The one-frame-scale delay lets the music start before the view fades in.
        yield return new WaitForSeconds(0.1f);
        Engine.GetCameraManager().FadeOut();
		Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccDefault);
        yield return new WaitForSeconds(cccDefault.duration);
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
    }
    
    private IEnumerator Chapter4Intro()
    {
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter04_Begin);
		Engine.GetCameraManager().CinematicMaskOpen();
        // The capsule animation starts before the camera is placed and runs alongside everything
        // below. Its returned length is saved to time the hand-off.
        float capsuleAnimationDuration = capsuleBehaviour.CapsuleIntro();
        // Snapping the camera to the first keyframe before FadeOut means the first visible frame
        // already matches the cinematic's start.
        yield return StartCoroutine(Engine.GetCameraManager().Locate(cccChapter4Intro.cameraLocations[0].location));
        yield return new WaitForSeconds(0.1f);
        Engine.GetCameraManager().FadeOut();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccChapter4Intro);      
        yield return new WaitForSeconds(capsuleAnimationDuration);
		// Parenting is released after the clip, and the wait for Move's returned time keeps
		// control locked until the walk off the capsule ends.
		Engine.GetCharacterMotor().ParentingDisable();
		yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathFromCapsule));
		yield return new WaitForSeconds(2.0f);	  	
		Engine.GetTaskManager().AddTask(TASK.LEVEL6_GO_TO_TREE_OF_LIFE);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S00_CHAPTER_4_INTRO_DONE);
        IOManager.SaveGame();
        // Both the game level and the settings level are saved after the intro is marked done.
        IOManager.SaveGame(LEVEL.SETTINGS);
		Brisatec.UI.NarrativeMenu.ShowMessage("D32_NARRATIVE_HEADER_LITE", "D32_NARRATIVE_BODY_LITE", new Color(1.0f, 0.7254902f, 0.0f), null);
		Engine.GetCameraManager().CinematicMaskClose();
    }
    
    private IEnumerator FromTemple()
    {  
        // As in the intro, the camera is located first so the fade reveals the cinematic's opening
        // shot.
        yield return StartCoroutine(Engine.GetCameraManager().Locate(cccFromTemple.cameraLocations[0].location));
        Engine.GetCameraManager().FadeOut();
		Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccFromTemple);
        // The walk is not waited on. It runs while the camera plays, and touch returns when the
        // camera duration ends.
        Engine.GetCharacterMotor().Move(pathFromTemple);
        yield return new WaitForSeconds(cccFromTemple.duration);
        Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
    }
}
