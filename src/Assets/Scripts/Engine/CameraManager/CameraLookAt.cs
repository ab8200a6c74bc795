using UnityEngine;

/// <summary>
/// Camera that always looks at a specific transform.
/// </summary>
public class CameraLookAt : MonoBehaviour {

	public Transform lookAtPivot;
	private Transform thisTransform;

	//this is the developer variable
	public bool lookAtEnabled = true;

	private void Start () {
		// Falls back to the player camera when no pivot is assigned in the inspector.
		if(lookAtPivot == null){
			lookAtPivot = Engine.GetPlayerCamera().transform;
		}
		thisTransform = transform;
	}

	private void Update () {
		if(lookAtEnabled){
			thisTransform.LookAt(lookAtPivot);
		}
	}
}
