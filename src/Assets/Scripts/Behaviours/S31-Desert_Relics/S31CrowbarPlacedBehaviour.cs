/*
 * Controls the crowbar wedged on the generator lid, drawn by the first child object. PlaceCrowbar,
 * a public coroutine for other code to start, shows the crowbar, plays the placing clip and sets
 * the placed flag. Tapping afterwards plays the generator unstuck clip, hides the crowbar and
 * saves the used and opened flags. On load the crowbar reappears at its final pose only when it
 * was placed but not yet used.
 */
using System.Collections;
using Brisatec.U3D;
using UnityEngine;

[AddComponentMenu ("Behaviours/S31-Desert Relics/S31CrowbarPlacedBehaviour")]
public class S31CrowbarPlacedBehaviour : InteractiveObjectBehaviour {
	public AnimationClip placeCrowbarAnimationClip;
	public AnimationClip unstuckGeneratorAnimationClip;

	public GameObject generator;

	public AudioSource generatorAudioSource;
	public AudioClip openLidWithCrowbarAudioClip;
	public AudioClip placeCrowbarAudioClip;

	bool behaveIsDone = true;

	void Start(){
		HideCrowbar();
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_CROWBAR_USED) && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_TOP_CROWBAR_PLACED)){
			ShowCrowbar();
			AnimationManager.SetAnimationToEndFrame(gameObject, placeCrowbarAnimationClip.name);
		}
	}

	public override void Behave(){
		if (behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(UnstuckGeneratorTop());
		}
	}

	void HideCrowbar(){
		// Both helpers act on child 0, so the crowbar mesh and collider must be the first child of
		// this object.
		transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
		transform.GetChild(0).GetComponent<Collider>().enabled = false;
	}

	void ShowCrowbar(){
		transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
		transform.GetChild(0).GetComponent<Collider>().enabled = true;
	}

	IEnumerator UnstuckGeneratorTop(){
		generatorAudioSource.PlayOneShot(openLidWithCrowbarAudioClip);
		AnimationManager.PlayAnimation(generator, unstuckGeneratorAnimationClip.name);

		yield return new WaitForSeconds(unstuckGeneratorAnimationClip.length);

		HideCrowbar();

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_GENERATOR_TOP_CROWBAR_USED);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_GENERATOR_TOP_OPENED);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);
	}

	public IEnumerator PlaceCrowbar(){
		Engine.SetTouchEnabled(false);
		Engine.GetCameraManager().CinematicMaskOpen();
		// Resetting to the first frame before ShowCrowbar makes the crowbar appear at the clip's
		// starting pose.
		AnimationManager.SetAnimationToFirstFrame(gameObject, placeCrowbarAnimationClip.name);
		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CROWBAR);
		ShowCrowbar();
		yield return new WaitForSeconds(0.5f);

		WELVEREX_SoundFxManager.PlaySoundFx(placeCrowbarAudioClip, 0.8f);
		AnimationManager.PlayAnimation(gameObject, placeCrowbarAnimationClip.name);
		// The placed flag is set while the clip plays; this method makes no save of its own.
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_GENERATOR_TOP_CROWBAR_PLACED);
		yield return new WaitForSeconds(placeCrowbarAnimationClip.length);

		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
	}
}
