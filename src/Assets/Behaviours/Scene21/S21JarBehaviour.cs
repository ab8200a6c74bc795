/*
 * Runs a jar. A jar with containsBottle gives the empty bottle once through a cinematic and then
 * saves. A jar with a hamster behaviour starts the hamster intro until its flag is set. Any other
 * tap, or any tap while the bottle sequence runs, shows one of three random jar lines.
 */
using UnityEngine;
using System.Collections;
using Brisatec;

/**
 * Es el comportamiento del frasco
 */
public class S21JarBehaviour : InteractiveObjectBehaviour {

	public bool containsBottle = false;
	public CinematicCameraController cccJarWithBottle;
	public AudioClip getBottleAudioClip;
	public bool triggerHamsterIntro = false;
	public S21HamsterBehaviour hamsterBehaviour;

	private bool behaveIsDone = true;

	public override void Behave() {
		if(behaveIsDone) {
			if(containsBottle && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_BOTTLE_TAKEN)) {
				Engine.SetTouchEnabled(false);
				behaveIsDone = false;
				StartCoroutine(GetBottle());
				return;
			}
			// Reached only when the bottle branch did not return. behaveIsDone is left as is, and
			// turning touch back on is left to IntroMarket.
			if(hamsterBehaviour && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_INTRO_DONE)) {
				Engine.SetTouchEnabled(false);
				StartCoroutine(hamsterBehaviour.IntroMarket());
				return;
			}
		}
		InfoAboutJar();	
	}

	private void InfoAboutJar(){
		// The integer Random.Range excludes its maximum, so the key ends in 1, 2 or 3.
		Engine.GetDialogBallon().Pop("D21_JAR_" + Random.Range(1, 4));
	}

	private IEnumerator GetBottle() {
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccJarWithBottle, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);
		// Waits for the total time the camera manager reports for the current cinematic.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		Engine.GetDialogBallon().Pop("D21_JAR_WITH_BOTTLE");
		yield return new WaitForSeconds(2.5f);
		Engine.GetDialogBallon().Hide();
		WELVEREX_SoundFxManager.PlaySoundFx(getBottleAudioClip, 0.7f);
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.BOTTLE_EMPTY));

		//Guardo el estado
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_BOTTLE_TAKEN);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
