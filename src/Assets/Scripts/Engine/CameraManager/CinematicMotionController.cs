/*
 * Holds start and end transforms for a camera and for its look-at point, plus smooth and duration
 * values, and draws them in the editor. Wire spheres show the start points in green and the end
 * points in red. A magenta line joins the camera positions, a gray line joins the look-at points,
 * and blue lines link each camera to its look-at point. When the object is selected, solid spheres
 * are drawn at the same four points.
 */
using UnityEngine;

public class CinematicMotionController : MonoBehaviour {

	public float smooth;
	public float duration;

	public Transform cameraStartPosition;
	public Transform cameraEndPosition;

	public Transform cameraLookAtStartPositio;
	public Transform cameraLookAtEndPosition;

	/// <summary>
	/// Every transform field must be assigned, or these gizmo calls throw.
	/// </summary>
	void OnDrawGizmos(){
		//Starting Camera
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(cameraStartPosition.transform.position, 0.1f);		
		
		//Ending Camera
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(cameraEndPosition.transform.position, 0.1f);		
		
		
		//Starting Camera Look At
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(cameraLookAtStartPositio.transform.position, 0.1f);		
		
		//Ending Camera Look At
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(cameraLookAtEndPosition.transform.position, 0.1f);
		
		//Lines
		Gizmos.color = Color.magenta;
		Gizmos.DrawLine(cameraStartPosition.transform.position, cameraEndPosition.position);

		Gizmos.color = Color.gray;
		Gizmos.DrawLine(cameraLookAtStartPositio.transform.position, cameraLookAtEndPosition.position);

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(cameraStartPosition.transform.position, cameraLookAtStartPositio.transform.position);
		Gizmos.DrawLine(cameraEndPosition.transform.position, cameraLookAtEndPosition.transform.position);
	}

	void OnDrawGizmosSelected(){
		//Starting Camera
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(cameraStartPosition.transform.position, 0.1f);		
		
		//Ending Camera
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(cameraEndPosition.transform.position, 0.1f);		
		
		
		//Starting Camera Look At
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(cameraLookAtStartPositio.transform.position, 0.1f);		
		
		//Ending Camera Look At
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(cameraLookAtEndPosition.transform.position, 0.1f);
	}
}
