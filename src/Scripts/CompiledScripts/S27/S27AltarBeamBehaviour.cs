/*
 * Controls one volcano altar's beam. Each altar type sets the beam pitch and the colour of its
 * narrative message. The saved flag for the altar's placed stone is found by building its enum
 * name from the type, so a placed altar shows its pre-warmed beam and sound at load. Tapping an
 * altar whose stone is placed but whose beams are idle plays the beam cinematic. It then asks
 * altarPuzzle whether the solution is correct, and if so runs altarPuzzle.Behave when the message
 * is closed.
 */
using UnityEngine;
using System.Collections;
using Brisatec.UI;

[AddComponentMenu("Behaviours/S27-Volcano/S27AltarBeamBehaviour")]
public class S27AltarBeamBehaviour : InteractiveObjectBehaviour
{
	public enum ALTAR_TYPE { TRANSITION, TRUST, COMPANIONSHIP }

	public ALTAR_TYPE altarType;
	public ParticleSystem beamPS;
	public ParticleSystem beamPrewarmPS;
	public S27AltarPuzzleBehaviour altarPuzzle;
	public CinematicCameraController cccAltarBeam;

	public WELVEREX_AudioLayer beamAudioLayer;
	private float beamPitch;
	System.Action m_OnCloseNarrativeAction;

	// Use this for initialization
	void Start() 
	{
		// Pitch differs per altar: TRUST 0.8, COMPANIONSHIP 1.0, TRANSITION 1.2.
		switch(altarType){
			case ALTAR_TYPE.COMPANIONSHIP:
				beamPitch = 1f;
				break;
			case ALTAR_TYPE.TRANSITION:
				beamPitch = 1.2f;
				break;
			case ALTAR_TYPE.TRUST:
				beamPitch = 0.8f;
				break;
		}

		// Check saving flag to activate the altar on start if needed
		if(Engine.GetGameObjectsState().GetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_" + altarType.ToString() + "_ALTAR_" + altarType.ToString() + "_STONE_PLACED"))){
			beamPrewarmPS.GetComponent<Renderer>().enabled = true;
			beamAudioLayer.Pitch = beamPitch;
			beamAudioLayer.Play(0.64f,0, true, 0).FadeIn(4);
		}else{
			beamPrewarmPS.GetComponent<Renderer>().enabled = false;
			beamPrewarmPS.Stop();
		}
	}

	public override void Behave ()
	{
			// Touch is turned off first. Only the EnableBeam path returns while it is still off;
			// both other outcomes reach the re-enable at the end.
			Engine.SetTouchEnabled(false);

		// If beam pprewarm is enabled, means that the puzzle is already solved - Prevent user interaction
		if (beamPS.isPlaying || beamPrewarmPS.isPlaying) {
			Engine.GetDialogBallon().Pop("D27_ALTAR_BEAM");
		} 
		else if(Engine.GetGameObjectsState().GetState((FLAG_STATE_ID) System.Enum.Parse(typeof(FLAG_STATE_ID), "S27_" + altarType.ToString() + "_ALTAR_" + altarType.ToString() + "_STONE_PLACED"))){
			StartCoroutine(EnableBeam());
			return;
		}
		Engine.SetTouchEnabled(true);
	}

	private IEnumerator EnableBeam ()
	{
		Engine.GetCameraManager().CinematicMaskOpen(CinematicParam.FastForwardDisabled);

		// Enable beam
		beamPS.GetComponent<Renderer>().enabled = true;
		beamAudioLayer.Pitch = beamPitch;
		beamAudioLayer.Play(0.64f,0, true, 0).FadeIn(5);
		beamPS.Play();
		yield return new WaitForSeconds(1);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccAltarBeam,CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);
		yield return new WaitForSeconds(cccAltarBeam.duration);

		// Eval if the solved the puzzle correctly
		if(altarPuzzle.CheckSolution()){
			m_OnCloseNarrativeAction = altarPuzzle.Behave;
		}else{
			m_OnCloseNarrativeAction = null;
		}

		// Generate message based of letar type
		switch(altarType){
			case ALTAR_TYPE.COMPANIONSHIP:
				NarrativeMenu.ShowMessage("D27_ALTAR_ENABLED", "D27_COMPANIONSHIP_ABILITY", new Color(0f, 0.08627451f, 1f), m_OnCloseNarrativeAction);
				break;
			case ALTAR_TYPE.TRUST:
				NarrativeMenu.ShowMessage("D27_ALTAR_ENABLED", "D27_TRUST_ABILITY", Color.red, m_OnCloseNarrativeAction);
				break;
			case ALTAR_TYPE.TRANSITION:
				NarrativeMenu.ShowMessage("D27_ALTAR_ENABLED", "D27_TRANSITION_ABILITY", new Color(0.03529412f, 1f, 0f), m_OnCloseNarrativeAction);
				break;
		}

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
