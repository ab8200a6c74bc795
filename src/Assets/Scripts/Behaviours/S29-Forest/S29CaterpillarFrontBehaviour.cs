/*
 * Runs the caterpillar's front half. A tap pops a hungry line, but only once the head has
 * returned. Using an item on it plays a long eating and climbing cutscene. That coroutine drives
 * fades, camera swaps and dialogue on fixed timers, while Update and a walk coroutine move and
 * animate the body for as long as isMoving is set. The result is kept as a saved flag, and Start
 * removes the caterpillar objects on load when that flag is already set.
 */
using Brisatec.U3D;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S29-Forest/S29CaterpillarFrontBehaviour")]
public class S29CaterpillarFrontBehaviour : InteractiveObjectBehaviour {
	public float moveDistance = 1.0f;

	public Transform baseTransform;

	public Transform dialoguePivot;
	public Transform climbTransform;

	public CinematicCameraController cccCaterpillarEats;
	public CinematicCameraController cccInit;

	public S29CaterpillarBackBehaviour caterpillarBackBehaviour;

	public GameObject frontBaseBone;
	public GameObject backBaseBone;

	public AnimationClip backWalkAnimationClip;
	public AnimationClip frontWalkAnimationClip;
	public AnimationClip cameraClimbAnimationClip;

	public Camera climbCamera;

	public AudioSource audioSource;
	public AudioClip eatAudioClip;
	public AudioClip crawlAudioClip;

	public GameObject backInteractiveObject;

	/// <summary>
	/// Guards both entry points so a second tap or item use is ignored while one is running;
	/// EatLeaves never resets it because it ends by destroying the caterpillar objects.
	/// </summary>
	bool behaveIsDone = true;

	bool headReturned = false;

	/// <summary>
	/// Cycles 1, 2, 3, 4 and back to 1, choosing the D29_HUNGRY_ key.
	/// </summary>
	int dialogIndex = 1;

	float moveTimer;
	bool isMoving = false;
	float velocity;
	Vector3 direction;


	void Start(){
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_ATE_LEAVES)){
			DestroyImmediate(baseTransform.gameObject);
			DestroyImmediate(backInteractiveObject);
		}
	}

	public override void Behave(){
		if (behaveIsDone) {
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			FrontCaterpillar ();
		}
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem){
		if (behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(EatLeaves(selectedItem));
		}
	}

	public void HeadReturnedFlag(){
		headReturned = true;
	}

	void FrontCaterpillar(){
		// Before HeadReturnedFlag has been called the tap shows nothing, but touch is still
		// re-enabled below.
		if (headReturned){
			Engine.GetDialogBallon().Pop("D29_HUNGRY_"+dialogIndex.ToString(), dialoguePivot);
			dialogIndex++;
			if (dialogIndex > 4){
				dialogIndex = 1;
			}
		}
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}

	IEnumerator EatLeaves(INVENTORY_ITEM selectedItem){
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.LEAF);

		audioSource.PlayOneShot(eatAudioClip);

		Engine.GetCameraManager().CinematicMaskOpen();

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccCaterpillarEats, CINEMTATIC_CAMERA_CONTROLLER_IGNORES.POSITION);

		// Waits for whichever is longer, the camera move or the eating sound; for example, a 3 s
		// camera move and a 4.5 s clip give 4.5 s.
		yield return new WaitForSeconds(Mathf.Max(cccCaterpillarEats.duration, eatAudioClip.length));

		Engine.GetDialogBallon().Pop("D29_EAT_1", dialoguePivot, false);
		yield return new WaitForSeconds(4.0f);
		Engine.GetDialogBallon().Pop("D29_EAT_2", dialoguePivot, false);
		yield return new WaitForSeconds(4.0f);
		Engine.GetDialogBallon().Hide();

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		// These moves and the camera swap happen while the screen is fully black, so the jump to
		// climbTransform is hidden.
		caterpillarBackBehaviour.StopIdleAnimations();
		baseTransform.position = climbTransform.position;
		baseTransform.rotation = climbTransform.rotation;

		BackWalkAnimationStart();
		StartCoroutine("FrontWalkAnimation");

		Engine.GetPlayerCamera().enabled = false;
		climbCamera.enabled = true;
		AnimationManager.PlayAnimation(climbCamera.gameObject, cameraClimbAnimationClip.name);

		Engine.GetCameraManager().FadeOutBlack();
		
		yield return new WaitForSeconds(0.1f);
		audioSource.PlayOneShot(crawlAudioClip);

		// Fixed wait matching the climb animation length; it must be changed along with the clip.
		yield return new WaitForSeconds(13.9f);//full animation duration 13.9f;

		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		climbCamera.enabled = false;
		Engine.GetPlayerCamera().enabled = true;
		Engine.GetCameraManager().FadeOutBlack();

		// Flag, task, achievement and save run only after the player camera is restored, and the
		// save follows SetState so the saved state includes the flag.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S29_CATERPILLAR_ATE_LEAVES);
		Engine.GetTaskManager().CompleteTask(TASK.LEVEL3_FEED_CATERPILLAR);

		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.FEED_CATERPILLAR);
		
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);

		Engine.GetCameraManager().CinematicMaskClose();

		DestroyImmediate(baseTransform.gameObject);
		DestroyImmediate(backInteractiveObject);
	}

	IEnumerator FrontWalkAnimation(){
		while (isMoving){		
			AnimationManager.PlayAnimation (frontBaseBone, frontWalkAnimationClip.name);
			yield return new WaitForSeconds(frontWalkAnimationClip.length);
		}
	}

	void BackWalkAnimationStart(){
		// Starting above 2.5 makes the first Update frame restart the cycle and play the back walk
		// clip at once.
		moveTimer = 130.0f;
		isMoving = true; 
	}

	void Update(){
		if (isMoving) {			
			moveTimer += Time.deltaTime;
			// Each 2.5 s cycle plays the back walk clip at its start and translates only while the
			// timer is past 1.5 s. The body therefore moves about moveDistance units in the last
			// second of each cycle, which is 1 unit with the default 1.0.
			if (moveTimer > 2.5f){
				moveTimer = 0.0f;

				AnimationManager.PlayAnimation(backBaseBone, backWalkAnimationClip.name);
			}
			if (moveTimer > 1.5f){
				velocity = moveDistance;

				baseTransform.Translate(Vector3.forward * velocity * Time.deltaTime);
			}
		}
	}
}
