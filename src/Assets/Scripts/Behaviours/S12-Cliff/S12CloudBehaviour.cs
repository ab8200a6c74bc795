/*
 * Moves this object to one of three cloud positions, plays rain there, then runs one of three
 * follow-ups chosen by rain-generator flags. GenerateCloudAndRain starts GenerateCloud, which
 * hides the character, fades out, picks an index from the flags and moves the object with the lerp
 * component made in Start. After the travel time plus half a second it calls StartRain. StartRain
 * starts corn blooming, a plain wait or pond filling, and each of those ends in StopRain. The pond
 * path, when it fills the pond, goes on into a cinematic that swaps the fish bowl, updates tasks
 * and saves, so Start must run before GenerateCloudAndRain.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Behaviours/S12-Cliff/S12CloudBehaviour")]
public class S12CloudBehaviour : MonoBehaviour {

	public ParticleSystem rainPS;
	/// <summary>
	/// cloudLocations, cloudTravelDuration and cccRain are read with the same index, which is 0, 1
	/// or 2, so each needs at least three entries in matching order.
	/// </summary>
	public Transform[] cloudLocations;
	public float[] cloudTravelDuration;
	public CinematicCameraController[] cccRain;

	/// <summary>
	/// Indexed 0, 1 and 2 in ChangePondWaterCinematic, so it needs at least three controllers.
	/// </summary>
	public CinematicCameraController[] cccPondWaterChange;
	public CharacterMotionController pathMiiToPond;
	public CharacterMotionController pathMiiLookAtMoDoor;
	public Transform hideMiiLocation;

	public ParticleSystem cloudPS;
	public AudioSourceManager rainAudioSourceManager;

	public S12CornSeedsBehaviour cornSeedsBehaviour;
	public S12WaterBehaviour waterBehaviour;

	/// <summary>
	/// Created in Start rather than set in the inspector, so it is null until Start has run.
	/// </summary>
	TransformLerpAnimation cloudTranformLerpAnim;
	// Use this for initialization
	void Start () {
		// Only the position of this object's own transform is animated, with smoothing on.
		cloudTranformLerpAnim = gameObject.AddComponent<TransformLerpAnimation>();
		cloudTranformLerpAnim.smooth = true;
		cloudTranformLerpAnim.tranformType = TransformLerpAnimation.TRANSFORM_TYPE.POSITION;
		cloudTranformLerpAnim._transform = transform;
	}


	
	public void GenerateCloudAndRain () {
		StartCoroutine(GenerateCloud());
	}

	IEnumerator GenerateCloud () {


		Engine.GetCharacterMotor().Locate(hideMiiLocation);

		Engine.GetCameraManager().FadeOut();
		// The INDEX_2 flag is tested before INDEX_3, so with both set the index is 1; with neither
		// set it stays 0.
		int index = 0;
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2)) {
			index = 1;
		} else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3)) {
			// The character walks to the pond only when the lever is closed and the pond is empty,
			// which is the same case in which FillPond will fill it.
			if ( !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED) &&
				 Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_EMPTY) ) {

				 Engine.GetCharacterMotor().Move(pathMiiToPond);
				 Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_MII_POND_LOCATION);

			}
			index = 2;
		}
		cloudPS.Play();
		// The coroutine waits the same duration as the lerp and then 0.5 s more, so with a
		// duration of 4 the rain starts at 4.5 s.
		cloudTranformLerpAnim.Lerp(cloudLocations[index], cloudTravelDuration[index]);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccRain[index]);
		yield return new WaitForSeconds(cloudTravelDuration[index]);
		yield return new WaitForSeconds(0.5f);

		StartRain();
	}

	void StartRain () {
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.PERSONAL_RAIN);
		rainAudioSourceManager.PlayAudio();
		rainPS.Play();


		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.PERSONAL_RAIN);
		// Corn's behaviour
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1)) {
			StartCoroutine(CornsBloom());
		} else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2)) {
			StartCoroutine(DoNothing());
		} else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3)) {
			StartCoroutine(FillPond());
		}
	}

	/// <summary>
	/// If the flower has already bloomed, only the 5 s wait runs; otherwise the total is 1.5 + 5 =
	/// 6.5 s before going back to the smokestack.
	/// </summary>
	IEnumerator CornsBloom () {
		if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONR_FLOWER_BLOOMED)){
			yield return new WaitForSeconds(1.5f);
			cornSeedsBehaviour.Behave();
		}
		yield return new WaitForSeconds(5f);
		StartCoroutine(StopRain(true));
	}
	/// <summary>
	/// A pond that is not empty, or one whose lever is open, gets a 5 s wait and a return to the
	/// smokestack. An empty pond with the lever closed fills over 20 s, clears its empty flag and
	/// stays in this scene for the cinematic.
	/// </summary>
	IEnumerator FillPond() {
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_POND_EMPTY)){
			if ( Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED) ){
				yield return new WaitForSeconds(5f);
				StartCoroutine(StopRain(true));
			} else {
				waterBehaviour.FillCleanWater(20f);
				yield return new WaitForSeconds(20f);
				Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_POND_EMPTY);
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_POND_WATER_CHANGED_HINT);
				// With false there is no scene change, so this finishes after one frame and the
				// cinematic starts in the same scene.
				yield return StartCoroutine(StopRain(false));
				StartCoroutine(ChangePondWaterCinematic());
			}
		} else {
			yield return new WaitForSeconds(5f);
			StartCoroutine(StopRain(true));
		}
	}

	IEnumerator ChangePondWaterCinematic() {
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccPondWaterChange[0]);
		yield return new WaitForSeconds(cccPondWaterChange[0].duration);

		// The loaded prefab must carry S12GllyJumpInPondBehaviour, otherwise GetComponent yields
		// null and Jump throws.
		GameObject gillySystem = (GameObject)Instantiate(Resources.Load("GameObjects/LEVEL_1/Gilly-Cliff-System"));		
		gillySystem.GetComponent<S12GllyJumpInPondBehaviour>().Jump();

		yield return new WaitForSeconds(1f);

		// Pop returns the time to keep the balloon up, which is used here as the wait.
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAPTER1_CHANGE_WATER_CIN_1", false));
		Engine.GetDialogBallon().Hide();

		yield return new WaitForSeconds(2f);

		Engine.GetCharacterMotor().Move(pathMiiLookAtMoDoor);

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccPondWaterChange[1]);
		yield return new WaitForSeconds(cccPondWaterChange[1].duration);

		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAPTER1_CHANGE_WATER_CIN_2", false));
		Engine.GetDialogBallon().Hide();
		yield return new WaitForSeconds(2f);
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAPTER1_CHANGE_WATER_CIN_3", false));
		yield return new WaitForSeconds(Engine.GetDialogBallon().Pop("D12_CHAPTER1_CHANGE_WATER_CIN_4", false));
		Engine.GetDialogBallon().Hide();

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccPondWaterChange[2]);
		yield return new WaitForSeconds(cccPondWaterChange[2].duration);
		// The full bowl is removed before the empty one is added, and the wait lasts as long as
		// AddItem returns.
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.FISH_BOWL);
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.FISH_BOWL_EMPTY));

		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S14_FISH_TAKEN);

		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.CHANGE_WATER);
		Engine.GetTaskManager().CompleteTask(TASK.LEVEL1_CLEAN_POND);
		Engine.GetTaskManager().AddTask(TASK.LEVEL1_CALL_U);
		WELVEREX_GameAnalytics.SubmitGameProgress(WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter01_04FillPond);
		IOManager.SaveGame();
		// One frame passes after saving before touch is re-enabled and the mask closes.
		yield return null;

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();

	}

	IEnumerator DoNothing() {
		yield return new WaitForSeconds(5f);
		StartCoroutine(StopRain(true));
	}


	/// <summary>
	/// Audio and both particle systems stop at once. The scene change to the smokestack happens
	/// only when asked, 3 s later.
	/// </summary>
	IEnumerator StopRain(bool returnToSmokestack) {
		rainAudioSourceManager.StopAudio();
		rainPS.Stop();
		cloudPS.Stop();
		if( returnToSmokestack ){
			yield return new WaitForSeconds(3f);
			Engine.GetSceneManager().ChangeScene(SCENE.SMOKESTACK, LOCATION.DEFAULT_LOCATION, true);
		}
		yield return null;
	}


}
