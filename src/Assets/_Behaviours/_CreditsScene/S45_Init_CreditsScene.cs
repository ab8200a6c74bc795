/*
 * Plays the closing credits as one timed sequence. Behave switches cameras, places and parents the
 * character at its start point, hides every credit mesh and starts the Credits coroutine. Credits
 * moves the flying boat and the desert, fades each credit in and out, then shows the message panel
 * and turns touch back on. Each credit mesh is taken from creditsFadeMeshFX by casting a CREDITS
 * value to int, so the array order must match the enum order.
 */
using UnityEngine;
using System.Collections;

public class S45_Init_CreditsScene : InteractiveObjectBehaviour {
	public Transform miiInitLocation;	
	/// <summary>
	/// Indexed by CREDITS value, from slot 0 for THE_END to slot 7 for IMPLEMENTATION, so it needs
	/// at least eight entries.
	/// </summary>
	public FadeMeshFX[] creditsFadeMeshFX;
	public TransformLerpAnimation flyingBoatTransformLerpAnimation;
	public Transform initLocation,firstLocation,secondLocation,lastLocation;
	public TransformLerpAnimation desertTransformLerpAnimation;
	public Transform desertInitLocation,desertTargetLocation;
	public AudioClip creditsMusic;
	public Camera activeCamera;
	public WELVEREX_MessagePanelUI guiPanel;
	public float creditsFadeDuration = 0.8f;
	public float creditsAppearDuration = 5f;
	public float creditsDistanceDuration = 1f;
	public float creditsAlpha = 0.63f;
	
	public override void  Behave (){		
		WELVEREX_GameAnalytics.SubmitChapterAnalytics(CHAPTER.Chapter04);
		Engine.GetSceneManager().PreventFadeOut();
		Engine.SetActiveCamera(activeCamera);
		Engine.GetPlayerCamera().enabled = false;
		Engine.GetCharacterMotor().Locate(miiInitLocation);
		Engine.GetCharacterMotor().ParentingEnable(miiInitLocation);
	
		// Hides every credit up front so none is visible before its own fade-in.
		foreach(FadeMeshFX _fadeMeshFX in creditsFadeMeshFX){
			_fadeMeshFX.HideInstantly();
		}
		StartCoroutine(Credits());
	}
	
	private IEnumerator Credits(){
		Engine.GetCameraManager().CinematicMaskClose();
		flyingBoatTransformLerpAnimation.Locate(initLocation);
		desertTransformLerpAnimation.Locate(desertInitLocation);
		WELVEREX_MusicManager.PlayForegroundMusic(creditsMusic,0.8f,1f,5f,true,true);
		desertTransformLerpAnimation.Lerp(desertTargetLocation,70);
		// Lets one frame pass first. Each fade call returns a duration, and the WaitForSeconds
		// around it waits that long.
		yield return null;
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOut(1f));
		yield return new WaitForSeconds(creditsFadeMeshFX[(int)CREDITS.THE_END].FadeToAlpha(1f,0.8f));
		yield return new WaitForSeconds(2f);
		flyingBoatTransformLerpAnimation.Lerp(firstLocation,15);
		yield return new WaitForSeconds(7f);
		yield return new WaitForSeconds(creditsFadeMeshFX[(int)CREDITS.THE_END].FadeOut(0.5f));
		yield return new WaitForSeconds(1f);
		// Shows DIRECTED, PRODUCED, STORY and MUSIC (values 1 to 4) one after another, waiting for
		// each to finish before the next.
		for(int _creditIndex=(int)CREDITS.DIRECTED; _creditIndex<=(int)CREDITS.MUSIC; _creditIndex++){
			yield return StartCoroutine(ShowCreditText((CREDITS)_creditIndex));
		}
		flyingBoatTransformLerpAnimation.Lerp(secondLocation,10);
		yield return new WaitForSeconds(9f);
		
		// DESIGN is started without waiting, so it plays alongside ADDITIONAL_STORY. Both use the
		// same timings, so they end together.
		StartCoroutine(ShowCreditText(CREDITS.DESIGN));
		yield return StartCoroutine(ShowCreditText(CREDITS.ADDITIONAL_STORY));
	
		flyingBoatTransformLerpAnimation.Lerp(lastLocation,15);
		yield return StartCoroutine(ShowCreditText(CREDITS.IMPLEMENTATION));
		
		yield return new WaitForSeconds(3f);
		yield return new WaitForSeconds(guiPanel.ShowMessage());
		
		Engine.SetTouchEnabled(true);
	}
	
	enum CREDITS {THE_END,DIRECTED,PRODUCED,STORY,MUSIC,DESIGN,ADDITIONAL_STORY,IMPLEMENTATION }
	
	/// <summary>
	/// Fades one credit in to creditsAlpha, holds it, fades it out and pauses. With the defaults,
	/// the fixed waits add 5 s of hold and 1 s of gap on top of the two fades of 0.8 s each.
	/// </summary>
	private IEnumerator ShowCreditText(CREDITS creditIndex){
		yield return new WaitForSeconds(creditsFadeMeshFX[(int)creditIndex].FadeToAlpha(creditsFadeDuration,creditsAlpha));
		yield return new WaitForSeconds(creditsAppearDuration);
		yield return new WaitForSeconds(creditsFadeMeshFX[(int)creditIndex].FadeOut(creditsFadeDuration));
		yield return new WaitForSeconds(creditsDistanceDuration);
	}
}
