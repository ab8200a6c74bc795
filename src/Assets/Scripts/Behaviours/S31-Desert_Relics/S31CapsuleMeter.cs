/*
 * Drives the capsule charge meter: Start snaps it to full when S31_CAPSULE_CHARGED is set, and
 * Charge plays the fill clip and returns its length so a caller can wait on it.
 */
using Brisatec.U3D;
using UnityEngine;

public class S31CapsuleMeter : MonoBehaviour {
	public AnimationClip	chargeAnimationClip;

	void Start(){
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CHARGED)){
			ChargeInstantly();
		}
	}

	public void ChargeInstantly(){
		AnimationManager.SetAnimationToEndFrame(gameObject, chargeAnimationClip.name);
	}

	public float Charge(){
		AnimationManager.PlayAnimation(gameObject, chargeAnimationClip.name);
		return chargeAnimationClip.length;
	}
}
