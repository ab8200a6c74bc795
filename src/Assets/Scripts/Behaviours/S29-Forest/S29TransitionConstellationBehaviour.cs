/*
 * Keeps the constellation hidden and untouchable until the caterpillar transition flag is set. It
 * answers taps with a dialogue line, and FadeIn plays the fade clip and enables the collider for a
 * reveal during play.
 */
using Brisatec.U3D;
using UnityEngine;

// Level 29: Forest
// Behaviour script of the constellation used in
// the Level's transition.
[AddComponentMenu("Behaviours/S29-Forest/S29TransitionConstellationBehaviour")]
public class S29TransitionConstellationBehaviour : InteractiveObjectBehaviour {
	public AnimationClip constellationFadeAnimationClip;

	private MeshRenderer constellationMeshRenderer;

	// Use this for initialization
	void Start(){
		// Both renderer and collider are turned off first, so the flag check below is the only
		// thing in Start that shows it.
		constellationMeshRenderer = GetComponent<MeshRenderer>();
		constellationMeshRenderer.enabled = false;
		GetComponent<Collider>().enabled = false;

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE)){
			constellationMeshRenderer.enabled = true;
			GetComponent<Collider>().enabled = true;
		}
				
	}

	public override void Behave(){
		Engine.GetDialogBallon().Pop("D29_TRANSITION_CONSTELLATION");
	}

	/// <summary>
	/// Only the collider is switched here; the mesh renderer is left as this code last set it.
	/// </summary>
	public void FadeIn(){
		AnimationManager.PlayAnimation(gameObject, constellationFadeAnimationClip.name);
		GetComponent<Collider>().enabled = true;
	}
}
