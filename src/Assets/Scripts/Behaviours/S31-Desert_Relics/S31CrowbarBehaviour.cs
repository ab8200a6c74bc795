/*
 * Crowbar pickup. If the taken flag is already set on load, the object is destroyed. Otherwise a
 * tap hides it, adds CROWBAR to the inventory, saves the flag and destroys the object one second
 * later.
 */
using System.Collections;
using UnityEngine;

[RequireComponent (typeof (InteractiveObject))] 
[AddComponentMenu ("Behaviours/S31-Desert Relics/S31CrowbarBehaviour")]
public class S31CrowbarBehaviour : InteractiveObjectBehaviour {
	public AudioClip getCrowbarAudioClip;

	bool behaveIsDone = true;

	void Start(){
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CROWBAR_TAKEN)){
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
			Destroy(gameObject);
		}
	}

	public override void Behave(){
		if (behaveIsDone){
			Engine.SetTouchEnabled(false);			
			behaveIsDone = false;
			StartCoroutine(TakeCrowbar());
		}
	}

	IEnumerator TakeCrowbar(){
		Engine.GetCameraManager().CinematicMaskOpen();

		GetComponent<MeshRenderer>().enabled = false;
		GetComponent<Collider>().enabled = false;
		
		WELVEREX_SoundFxManager.PlaySoundFx(getCrowbarAudioClip, 0.8f);
		// Waits for the duration AddItem returns, so the flag, save and mask close come after it.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.CROWBAR));

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_CROWBAR_TAKEN);
		IOManager.SaveGame();

		Engine.GetCameraManager().CinematicMaskClose();

		Engine.SetTouchEnabled(true);

		Destroy(gameObject, 1);
	}
}
