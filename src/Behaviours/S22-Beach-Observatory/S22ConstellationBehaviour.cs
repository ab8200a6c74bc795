/*
 * Charges an altar stone at one of three constellations. A cinematic plays a beam, fades the
 * constellation line out and its glow to partial alpha, and swaps the plain stone for the glowing
 * one. It then sets the flags, reports an achievement and progress, and saves. Charging starts
 * only when no observatory altar stone is taken or charged; otherwise a dialog balloon is shown
 * instead.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22ConstellationBehaviour")]
public class S22ConstellationBehaviour : InteractiveObjectBehaviour 
{
	public CONSTALLETION_TYPE constalletionType;
	public ParticleSystem beamPS;
	public S27StoneBehaviour stone;
	public S27StoneBehaviour glowingStone;
	public FadeMeshFX lineFadeMeshFX;
	public FadeMeshFX glowFadeMeshFX;
	public AudioSource chargeAudioSource;
	public AudioClip chargeAudioClip;

	private bool behaveIsDone = true;

	public enum CONSTALLETION_TYPE
	{
		TRANSITION = 0,
		TRUST = 1,
		COMPANIONSHIP = 2
	}
	
	public override void Behave ()
	{
		if (behaveIsDone)
		{
			if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_STONE_TAKEN) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_STONE_CHARGED))
			{
				Engine.SetTouchEnabled(false);
				StartCoroutine(ChargeStone());
			}
			else
			{
				Engine.GetDialogBallon().Pop("D22_CHARGED_STONE_PLACED");
				
				behaveIsDone = true;
			}
		}
	}

	private IEnumerator ChargeStone()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		
		beamPS.Play();
		chargeAudioSource.PlayOneShot(chargeAudioClip, .8f);
		
		lineFadeMeshFX.FadeOut(4f);
		
		yield return new WaitForSeconds(3f);
		
		// 86/255 is about 0.34, so the glow ends partly visible rather than fully opaque.
		glowFadeMeshFX.FadeToAlpha(2f, 86f/255f);

		yield return new WaitForSeconds(2f);

		glowingStone.ShowStone();
		stone.HideStone();
		beamPS.Stop();

		yield return new WaitForSeconds(2f);

		// Builds the flag name from the enum value's name; TRUST, for example, gives
		// S22_PLANETARIUM_TRUST_STONE_CHARGED. Enum.Parse throws if FLAG_STATE_ID has no member of
		// that name, so renaming members in either enum breaks this line.
		Engine.GetGameObjectsState().SetState((FLAG_STATE_ID)System.Enum.Parse(typeof(FLAG_STATE_ID),"S22_PLANETARIUM_"+constalletionType .ToString()+ "_STONE_CHARGED"));
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_STONE_TAKEN);

		switch(constalletionType)
		{
			case CONSTALLETION_TYPE.COMPANIONSHIP:
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_COMPANIONSHIP_STONE_PLACED);

				WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CYAN_STONE);

				break;
			
			case CONSTALLETION_TYPE.TRANSITION:
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_TRANSITION_STONE_PLACED);

				WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.GREEN_STONE);

				break;
			
			case CONSTALLETION_TYPE.TRUST:
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_TRUST_STONE_PLACED);

				WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.ORANGE_STONE);

				break;
		}
		
		// Tests all three planetarium flags after this charge, so the progress event is submitted
		// by whichever constellation completes the set.
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_PLANETARIUM_COMPANIONSHIP_STONE_CHARGED) 
		    && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_PLANETARIUM_TRANSITION_STONE_CHARGED)
		    && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_PLANETARIUM_TRUST_STONE_CHARGED)) 
		{
			WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter03_07AllStonesCharged);
		}

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_STONE_CHARGED);

		IOManager.SaveGame();

		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
	}
}
