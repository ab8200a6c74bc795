/*
 * On Start, poses cableObject from the rain-generator flags: INDEX_1 gives the end of the first
 * clip, INDEX_2 its first frame, and INDEX_3 the end of the second clip. The first flag found set
 * in that order wins, and with none set the cable is left as it is.
 */
using UnityEngine;

public class S12SmokestackPipesBehaviour : MonoBehaviour {

	public GameObject cableObject;
	/// <summary>
	/// Both clips are applied to cableObject by name only.
	/// </summary>
	public AnimationClip calbeAnimationClip_1;
	public AnimationClip calbeAnimationClip_2;

	// Use this for initialization
	void Start () {
		LocateIndex();
	}
	
	void LocateIndex () {
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1)){
			AnimationManager.SetAnimationToEndFrame(cableObject, calbeAnimationClip_1.name);
		} else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2)){
			AnimationManager.SetAnimationToFirstFrame(cableObject, calbeAnimationClip_1.name);
		} else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3)){
			AnimationManager.SetAnimationToEndFrame(cableObject, calbeAnimationClip_2.name);
		}
	}

}
