/*
 * Manages the capsule's propeller mount. The propeller mesh stays hidden until the PROPELLER item
 * is used here or the placed flag is already set. Using the item plays the mounting clip and saves
 * the flag. StartRotate, called by the capsule cutscene, starts the smoke and lets Update spin
 * this object at a rising rate; StopRoate halts both.
 */
using System.Collections;
using UnityEngine;
using Brisatec.U3D;

[AddComponentMenu ("Behaviours/S31-Desert Relics/S31CapsulePropellerBaseBehaviour")]
public class S31CapsulePropellerBaseBehaviour : InteractiveObjectBehaviour {
	public GameObject propeller;
	public AnimationClip addPropellerAnimationClip;
	public ParticleSystem smoke;

	public AudioClip propellerAddAudioClip;

	bool behaveIsDone = true;
	bool rotate;

	float accelerationDuration = 2.0f;
	float rotateTimer;
	float rotateAnglePerSecond;

	void Start () {
		propeller.GetComponent<MeshRenderer>().enabled = false;
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_PROPELLER_PLACED)){
			AddPropellerInstantly();
		}
	}
	
	public override void Behave(){
		Engine.GetDialogBallon().Pop("D31_CAPSULE_PROPELLER_BASE");
	}

	public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem)	{
		// Only the PROPELLER item, while idle and before placement, starts mounting; any other
		// item or a repeat use is ignored without feedback.
		if (selectedItem == INVENTORY_ITEM.PROPELLER && behaveIsDone && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_PROPELLER_PLACED)) {
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(AddPropeller());
		}
	}

	public void AddPropellerInstantly(){
		AnimationManager.SetAnimationToEndFrame(propeller, addPropellerAnimationClip.name);
		propeller.GetComponent<MeshRenderer>().enabled = true;
	}

	IEnumerator AddPropeller(){
		Engine.SetTouchEnabled(false);
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.PROPELLER);
		
		propeller.GetComponent<MeshRenderer>().enabled = true;

		WELVEREX_SoundFxManager.PlaySoundFx(propellerAddAudioClip, 0.8f);
		AnimationManager.PlayAnimation(propeller, addPropellerAnimationClip.name);
		yield return new WaitForSeconds(addPropellerAnimationClip.length);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_PROPELLER_PLACED);
		IOManager.SaveGame();

		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}

	public void StartRotate(){
		rotateTimer = 0.0f;
		rotate = true;
		smoke.Play();
	}

	public void StopRoate(){
		rotate = false;
		smoke.Stop();
	}

	void Update(){
		if (rotate){
			rotateTimer += Time.deltaTime;
			// Lerp clamps its factor to 1, so the rate rises linearly from 0 to 2000 degrees per
			// second over accelerationDuration and then holds; for example, at 1 s of 2 s it is
			// 1000 degrees per second.
			rotateAnglePerSecond = Mathf.Lerp(0, 2000, rotateTimer / accelerationDuration);
			transform.Rotate(Vector3.up, rotateAnglePerSecond * Time.deltaTime);
		}
	}
}
