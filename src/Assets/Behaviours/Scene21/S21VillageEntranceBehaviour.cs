/*
 * Plays the entrance to the village. The first time, it runs a three-shot intro with camera moves,
 * character paths and black fades, then starts the creature's conversation. Later entrances use a
 * single camera move. Both paths end by turning on the listed colliders, turning off others, and
 * turning off this object's own collider.
 */
using UnityEngine;
using System.Collections;
using Brisatec;

/**
 * Es el comportamiento que hace aparecer a sol en el campo.
 */
public class S21VillageEntranceBehaviour : InteractiveObjectBehaviour {

	public CinematicCameraController cccVillageEntranceDefault;
	/// <summary>
	/// The intro uses indexes 0 to 2 of this array and of pathVillageEntranceIntro, so each needs
	/// at least three entries.
	/// </summary>
	public CinematicCameraController[] cccVillageEntranceIntro;
	public CharacterMotionController[] pathVillageEntranceIntro;
	public Collider[] colliderToEnable;
	public Collider[] colliderToDisable;
	public S21CreatureBehaviour solmBehaviour;

	private bool behaveIsDone = true;

	public override void Behave() {
		if(behaveIsDone) {
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			// The intro runs only while S21_VILLAGE_INTRO_DONE is unset. This class does not set
			// that flag.
			if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_VILLAGE_INTRO_DONE)) {
				StartCoroutine(VillageEntranceDefault());
			}else {
				StartCoroutine(VillageEntranceIntro());
			}
		}
	}

	private IEnumerator VillageEntranceDefault() {
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVillageEntranceDefault);
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		SetColliders();
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	private IEnumerator VillageEntranceIntro() {
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVillageEntranceIntro[0]);
		Engine.GetCharacterMotor().Move(pathVillageEntranceIntro[0]);
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		// FadeInBlack returns its duration. The camera and path for the next shot are switched
		// while the screen is black, then the screen fades back.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVillageEntranceIntro[1]);
		Engine.GetCharacterMotor().Move(pathVillageEntranceIntro[1]);
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVillageEntranceIntro[2]);
		Engine.GetCharacterMotor().Move(pathVillageEntranceIntro[2]);
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		SetColliders();
		// The intro does not turn touch back on itself. It hands control to the creature's Behave,
		// which turns touch off again and starts the conversation.
		solmBehaviour.Behave();
		behaveIsDone = true;
	}

	private void SetColliders() {
		foreach(Collider c in colliderToEnable) {
			c.enabled = true;
		}
		foreach(Collider c in colliderToDisable) {
			c.enabled = false;
		}
		// This object's own collider is turned off as well, so the entrance behaviour is no longer
		// hit through it.
		GetComponent<Collider>().enabled = false;
	}
}
