/*
 * Toggles the capsule cable between plugged and unplugged, stored in S31_CAPSULE_CABLE_PLUGGED and
 * saved after each change. Both directions use the single unplug clip, with the plug direction
 * passing true to PlayAnimation. Touch stays off until the clip's length has passed.
 */
using System.Collections;
using Brisatec.U3D;
using UnityEngine;

public class S31CableBehaviour : InteractiveObjectBehaviour {
	public AnimationClip unpluggeAnimationClip;

	public GameObject cable;
	bool behaveIsDone = true;

	void Start(){
		// With the flag unset on load, the cable is posed at the clip's last frame, the unplugged
		// pose.
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CABLE_PLUGGED)){
			AnimationManager.SetAnimationToEndFrame(cable, unpluggeAnimationClip.name);
		}
	}

	public override void Behave(){
		if (behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			// The current flag picks the direction, so each tap reverses the previous state.
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CABLE_PLUGGED)){
				StartCoroutine(UnpluggeCable());
			}
			else{
				StartCoroutine(PluggeCable());
			}
		}
	}

	IEnumerator PluggeCable(){
		AnimationManager.PlayAnimation(cable, unpluggeAnimationClip.name, true);

		yield return new WaitForSeconds(unpluggeAnimationClip.length);

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_CAPSULE_CABLE_PLUGGED);
		IOManager.SaveGame();

		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}


	IEnumerator UnpluggeCable(){
		AnimationManager.PlayAnimation(cable, unpluggeAnimationClip.name);

		yield return new WaitForSeconds(unpluggeAnimationClip.length);

		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S31_CAPSULE_CABLE_PLUGGED);
		IOManager.SaveGame();

		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
	}
}
