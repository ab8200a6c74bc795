/*
 * Sets up the volcano cave from the S23_VOLCANO_HEART_FROZEN flag. A frozen heart gets the frozen
 * lighting set and algorithmic music; otherwise the scene gets the lava lighting set and the lava
 * audio loop. The trust constellation is hidden unless it has already appeared. A frozen heart
 * with no constellation yet runs TrustConstellationIntro, a scripted teleport, dialog and
 * constellation reveal that ends by setting the flag and saving. Every later frozen visit runs
 * DefaultIntro with the creature hidden. An unfrozen heart runs DefaultIntro with the creature
 * shown, and the creature asks for help until conversation part 1 is done.
 */
using UnityEngine;
using System.Collections;
using WELVEREX.FX.Lighting;

public class VolcanoCaveInit : InteractiveObjectBehaviour
{
	public Color dynamicAmbientLight;

	public CinematicCameraController cccIntro;
	public CinematicCameraController cccIntroFrozen;
	public CinematicCameraController cccTeleportationIntro1;
	public CinematicCameraController cccTeleportationIntro2;
	public CinematicCameraController cccConstellationIntro;
	public CharacterMotionController pathIntro;

	public S28CreatureBehaviour creatureBehaviour;

	public Transform miiTeleportationLocation;

	public Transform creatureConstellationLocation;
	public Transform creatureDialoguePivot;

	public TeleportationFX teleportationFX;

	public FadeMeshFX constellationFadeFX;

	public WELVEREX_AudioLayer lavaAudioLayer;
	public WELVEREX_ForegroundAlgorithmicMusic algorithmicMusic;
	public AudioClip constellationAudioClip;

	/// <summary>
	/// These are the lighting set indices passed to LightmapManager.ApplyLightSettings; Lava keeps
	/// the int default of 0, and Frozen is 1.
	/// </summary>
	public static class SceneLightingState
	{
        public static int Lava;
		public static int Frozen = 1;
	}

	public override void Behave()
	{
        Engine.GetSceneManager().PreventFadeOut();
		RenderSettings.ambientLight = dynamicAmbientLight;
		Engine.SetActiveCamera(Engine.GetPlayerCamera());

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S23_VOLCANO_HEART_FROZEN))
		{
			Froze();
			algorithmicMusic.Play(1f);
		}
		else
		{
			Lava();
			lavaAudioLayer.Play(1f, true);
		}



		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED))
		{
			// A 0.1 s fade keeps the constellation out of view on entry, and
			// TrustConstellationIntro fades it back in.
			constellationFadeFX.FadeOut(0.1f);
		}

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S23_VOLCANO_HEART_FROZEN))
		{
			if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED))
			{
				StartCoroutine(TrustConstellationIntro());
			}
			else
			{
				StartCoroutine(DefaultIntro(true));
			}
		}
		else
		{
			StartCoroutine(DefaultIntro(false));
		}
	}

	private void Froze()
	{
		LightmapManager.ApplyLightSettings(SceneLightingState.Frozen);
	}

	private void Lava()
	{
        LightmapManager.ApplyLightSettings(SceneLightingState.Lava);
	}

	IEnumerator TrustConstellationIntro()
	{
        // The player is prepared and placed before the first cinematic, so the later APPEAR effect
        // plays with the player already in position.
        Engine.GetCharacterMotor().TeloportationPrepare();
		Engine.GetCharacterMotor().Locate(miiTeleportationLocation);
		creatureBehaviour.Locate(creatureConstellationLocation);

		Engine.GetCameraManager().CinematicMaskOpen ();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccTeleportationIntro1);

		// The black fade lifts one frame after the first cinematic starts.
		yield return new WaitForEndOfFrame();

		Engine.GetCameraManager().FadeOutBlack();

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		yield return new WaitForSeconds(2);

		// The screen goes black before the camera jumps. Locate is not waited on; the second
		// cinematic starts 0.5 s later and is revealed after another 0.5 s.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		StartCoroutine(Engine.GetCameraManager().Locate(cccTeleportationIntro2.cameraLocations[0].location));

		yield return new WaitForSeconds(0.5f);

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccTeleportationIntro2);

		yield return new WaitForSeconds(0.5f);

		Engine.GetCameraManager().FadeOutBlack();

		yield return new WaitForSeconds(3);

		StartCoroutine(teleportationFX.Teleportation(TELEPORTATION_TYPE.APPEAR));

		yield return new WaitForSeconds(3);

        // Music stops before the creature speaks. The four lines follow at 5 s intervals, and the
        // fourth stays up while the constellation music starts.
        algorithmicMusic.Stop();
        WELVEREX_MusicManager.StopAllMusic(5f);

		Engine.GetDialogBallon().Pop("D28_CREATURE_CONSTELLATION_1", creatureDialoguePivot, false);

		yield return new WaitForSeconds(5);

		Engine.GetDialogBallon().Pop("D28_CREATURE_CONSTELLATION_2", creatureDialoguePivot, false);

		yield return new WaitForSeconds(5);

		Engine.GetDialogBallon().Pop("D28_CREATURE_CONSTELLATION_3", creatureDialoguePivot, false);

		yield return new WaitForSeconds(5);

		Engine.GetDialogBallon().Pop("D28_CREATURE_CONSTELLATION_4", creatureDialoguePivot, false);
	 
		// This call reopens the mask with fast-forward disabled for the constellation reveal.
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[]{CinematicParam.FastForwardDisabled});
		WELVEREX_MusicManager.PlayForegroundMusic(this.constellationAudioClip, 0.7f, 1f, 3f, false, true);

		yield return new WaitForSeconds(5);

		Engine.GetDialogBallon().Hide();

		yield return new WaitForSeconds(1);

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccConstellationIntro);

		yield return new WaitForSeconds(3);

		// The constellation fades in 3 s into the last cinematic, and the creature is deactivated
		// at the same moment.
		constellationFadeFX.FadeIn(1f);
		creatureBehaviour.gameObject.SetActive(false);

		yield return new WaitForSeconds(5);

		// The flag and save come last, so an interrupted sequence replays on the next visit.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S28_TRUST_CONSTELLATION_APPEARED);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	IEnumerator DefaultIntro(bool hideCreature)
	{
		if(hideCreature)
		{
			creatureBehaviour.gameObject.SetActive(false);
		}

		Engine.GetCameraManager().FadeOutBlack();
		Engine.GetCameraManager().CinematicMaskOpen ();

		// DefaultIntro re-reads the frozen flag to choose between the frozen and normal
		// cinematics.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S23_VOLCANO_HEART_FROZEN))
		{
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntroFrozen);
		}
		else
		{
			Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntro);
		}

		// Only arrivals from the volcano walk pathIntro.
		if(Engine.GetSceneManager().GetPrevScene() == SCENE.VOLCANO)
		{
			Engine.GetCharacterMotor().Move(pathIntro);
		}

		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		if(!hideCreature && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S28_CONVERSATION_PART_1_DONE))
		{
			creatureBehaviour.StartAskingForHelp();
		}

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
