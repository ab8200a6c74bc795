/*
 * Puts the secret passage at its open or closed spot on scene start, depending on whether the
 * stone cup was taken, and slides it open when RevealPassage is called.
 */
using UnityEngine;

public class S33SecretPassageBehaviour : MonoBehaviour {
	public TransformLerpAnimation secretPassageLerpAnimation;
	public Transform secretPassageCloseLocation;
	public Transform secretPassageOpenLocation;
	public Collider secretPassageCollider;
	public AudioSource secretPassageAudioSource;

	// Use this for initialization
	void Start () {
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S33_STONE_CUP_TAKEN)){
			secretPassageLerpAnimation.Locate(secretPassageOpenLocation);
			secretPassageCollider.enabled=true;
		}
		else{
			secretPassageLerpAnimation.Locate(secretPassageCloseLocation);
			secretPassageCollider.enabled=false;
		}
	}
	
	/// <summary>
	/// Returns the same 2-second time it passes to Lerp, so a caller can wait for the opening to
	/// finish. The collider is enabled at once rather than at the end.
	/// </summary>
	public float RevealPassage(){
		secretPassageAudioSource.Play(); 
		secretPassageLerpAnimation.Lerp(secretPassageOpenLocation,2.0f);
		secretPassageCollider.enabled=true;
		return 2.0f;
	}
}
