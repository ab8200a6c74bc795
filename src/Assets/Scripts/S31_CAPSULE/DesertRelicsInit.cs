/*
 * Sets up the relics scene: it starts the looping relics music, makes the player camera active,
 * then picks one of three intro coroutines from saved flags. The chapter-4 intro flag wins and
 * runs a teleport-in that ends by sending the capsule down the hill. If the skeleton intro has not
 * been seen yet, a longer animated intro with dialogue runs, then records the flag and saves.
 * Otherwise a short rail-cart camera ride plays. The short and long paths close the cinematic mask
 * and re-enable touch when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DesertRelicsInit : InteractiveObjectBehaviour
{
	public CinematicCameraController cccInit;
	public CinematicCameraController cccRailCart;
	
	public Camera introCamera;
	public AnimationClip introCameraAnimationClip;

	
	public TeleportationFX teleportationFX;

    public S31CapsuleBehaviour capsuleBehaviour;
    public S31CapsulePropellerBaseBehaviour capsulePropellerBaseBehaviour;
    public S31CapsuleMeter capsuleMeterBehaviour;
		
	public override void Behave ()
	{
		WELVEREX_MusicManager.PlayForegroundMusic(MUSIC_CLIP.RELICS_LOOP, 0.5f, 0.0f, 0.0f, true, true).FadeIn(5.0f);

		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		
		// This is checked first, so when the chapter-4 intro flag is set the skeleton-intro flag
		// is never read.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CHAPTER_4_INTRO))
		{
			// Prepares the character for the teleport-in effect, which the coroutine plays after
			// six seconds of waiting.
			Engine.GetCharacterMotor().TeloportationPrepare();
			StartCoroutine(CutsSkeletonIntro());
		}
		else if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_INTRO_SKELETON))
		{
			// Analytics hears about the start of the relics section only on this first-visit path.
			WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Relics_Begin);
			
			Engine.GetCharacterMotor().TeloportationPrepare();
			StartCoroutine(SpecialSkeletonIntro());
		}
		else
		{
			StartCoroutine(DefaultSkeletonIntro());
		}
	}
	
	IEnumerator DefaultSkeletonIntro()
	{
			
        Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{ });
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccRailCart);
		
		// Waits exactly the duration that the camera manager reports for the rail-cart cinematic
		// just started, then closes the mask and hands control back.
		yield return new WaitForSeconds( Engine.GetCameraManager().GetCinematicControllerTotalDuration() );

		Engine.GetCameraManager().CinematicMaskClose();
		
		Engine.SetTouchEnabled(true);
	}
	
	/// <summary>
	/// This path neither closes the cinematic mask nor enables touch; it ends by starting the
	/// capsule's hill descent as a separate coroutine.
	/// </summary>
	IEnumerator CutsSkeletonIntro()
	{
        Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{ });
		
		// Play cinematic camera
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);
		
		yield return new WaitForSeconds(3);
		
		//Wait cinematic to finish and teleport in
		yield return new WaitForSeconds(3);
		yield return StartCoroutine( teleportationFX.Teleportation(TELEPORTATION_TYPE.APPEAR) );
		yield return new WaitForSeconds(2);
		
		// FadeOut returns a duration, and the wait for it finishes before the capsule is set up.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOut());

        // Fits the propeller and fills the meter at once, so the capsule has both before the
        // descent starts.
        capsulePropellerBaseBehaviour.AddPropellerInstantly();
        capsuleMeterBehaviour.ChargeInstantly();

        StartCoroutine(capsuleBehaviour.ClimbDownTheHill());
	}
	
	IEnumerator SpecialSkeletonIntro()
	{	
		introCamera.enabled = true;
		Engine.GetPlayerCamera().enabled = false;

        Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{ });

		AnimationManager.PlayAnimation(introCamera.gameObject, introCameraAnimationClip.name);

		// Waits half a second less than the clip length, so the fade to black begins before the
		// camera animation ends; for example, a 4 s clip gives a 3.5 s wait.
		yield return new WaitForSeconds(introCameraAnimationClip.length - .5f);

		// FadeInBlack returns its duration, and waiting it out hides the camera swap below behind
		// the black screen.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		
		Engine.GetPlayerCamera().enabled = true;
		introCamera.enabled = false;

		// Starts the same init cinematic as the chapter-4 path while fading back from black.
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);
        Engine.GetCameraManager().FadeOutBlack();
		
		yield return new WaitForSeconds(3);
		
		//Wait cinematic to finish and teleport in
		yield return new WaitForSeconds(3);
		yield return StartCoroutine( teleportationFX.Teleportation(TELEPORTATION_TYPE.APPEAR) );
		yield return new WaitForSeconds(2);

		// Dialogue runs on fixed timers: the first line for 3 s, the next two for 5 s each, a 2 s
		// pause with the balloon hidden, then the last line for 2 s.
		Engine.GetDialogBallon().Pop("D31_INTRO_1", false);
		yield return new WaitForSeconds(3);
		
		Engine.GetDialogBallon().Pop("D31_INTRO_2", false);
		yield return new WaitForSeconds(5);
		
		Engine.GetDialogBallon().Pop("D31_INTRO_3", false);
		yield return new WaitForSeconds(5);
		
		Engine.GetDialogBallon().Hide();
		yield return new WaitForSeconds(2);
		
		Engine.GetDialogBallon().Pop("D31_INTRO_4", false);
		yield return new WaitForSeconds(2);

		
		// Once the flag is set and saved, later visits take the short rail-cart intro.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_INTRO_SKELETON);
		IOManager.SaveGame();

        Engine.GetCameraManager().CinematicMaskClose();
		
		Engine.SetTouchEnabled(true);

        yield return null;
	}
}
