/*
 * Holds an ordered list of camera waypoints, each with a position and a look-at target, and sums
 * their per-location durations into one total. The sum is computed at Start and again on every
 * editor gizmo redraw. The gizmos draw the path with the first waypoint green, the last red and
 * the rest orange.
 */
using UnityEngine;

public class CinematicCameraController : MonoBehaviour {
	public bool usingCurrentLocationAtBegin;
	public bool usingCurrentLocationAtEnd;
	public float currentLocationAtEndDuration;
	public bool usingLastLocationAtEnd;

	public float smooth;
	public float duration;

	/// <summary>
	/// The loop counter and the first summed index are fields shared by CalculateDuration and the
	/// gizmo methods.
	/// </summary>
	private int i, startIndex;

	[System.Serializable]
	public class CameraLocation{
		public Transform location;
		public Transform lookAt;

		public float smooth;
		public float duration;
	}
	public CameraLocation[] cameraLocations;

	private void Start(){
		CalculateDuration();
	}
	
	/// <summary>
	/// Returns null when the sequence ends at the current location; otherwise returns the last
	/// array element, which throws if the array is empty.
	/// </summary>
	public CameraLocation LastCameraLocation{
		get{
			if(usingCurrentLocationAtEnd){
				return null;
			}else{
				return cameraLocations[cameraLocations.Length -1];
			}
		}
	}

	private void CalculateDuration(){
		
		duration = 0;

		// Index 0 is counted only when the sequence begins at the current location. Example:
		// durations 1, 2, 3 total 5 without that flag and 6 with it, and
		// currentLocationAtEndDuration is added when that end flag is set.
		if(usingCurrentLocationAtBegin){
			startIndex = 0;
		}else{
			startIndex = 1;
		}

		for(i = startIndex; i < cameraLocations.Length; i ++){
			duration += cameraLocations[i].duration;
		}

		if(usingCurrentLocationAtEnd){
			duration += currentLocationAtEndDuration;
		}
	}

	private void OnDrawGizmos(){

		for(i = 0; i < cameraLocations.Length; i ++){
			if(i == 0){
				Gizmos.color = Color.green;
			}else if(i == cameraLocations.Length -1){
				Gizmos.color = Color.red;
			}else{
				Gizmos.color = new Color(1f, 0.5f, 0f);
			}

			Gizmos.DrawWireCube(cameraLocations[i].location.position, new Vector3(0.2f, 0.2f, 0.2f));
			Gizmos.DrawWireSphere(cameraLocations[i].lookAt.position, 0.1f);
			
			if(i > 0){
				Gizmos.color = Color.magenta;
				Gizmos.DrawLine(cameraLocations[i -1].location.position, cameraLocations[i].location.position);
				
				Gizmos.color = Color.magenta;
				Gizmos.DrawLine(cameraLocations[i -1].lookAt.position, cameraLocations[i].lookAt.position);
			}

			Gizmos.color = Color.gray;
			Gizmos.DrawLine(cameraLocations[i].location.position, cameraLocations[i].lookAt.position);
		}
		CalculateDuration();
	}

	private void OnDrawGizmosSelected(){
		for(i = 0; i < cameraLocations.Length; i ++){
			if(i == 0){
				Gizmos.color = Color.green;
			}else if(i == cameraLocations.Length -1){
				Gizmos.color = Color.red;
			}else{
				Gizmos.color = new Color(1f, 0.5f, 0f);
			}
			
			Gizmos.DrawCube(cameraLocations[i].location.position, new Vector3(0.2f, 0.2f, 0.2f));
			Gizmos.DrawSphere(cameraLocations[i].lookAt.position, 0.1f);
		}
	}
}
