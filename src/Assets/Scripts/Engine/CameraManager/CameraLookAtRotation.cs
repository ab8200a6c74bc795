/*
 * Moves a look-at pivot around this object in response to camera-rotation input events. Each input
 * shifts the pivot sideways along the player camera's right axis and vertically. The pivot is then
 * pulled or pushed back to a fixed distance from this transform. The handlers are attached in
 * Awake and detached in OnDestroy.
 */
using UnityEngine;
using Brisatec.Inputs;


public class CameraLookAtRotation : MonoBehaviour {

	[SerializeField]
	private Transform lookAtPivot = null;
	private Vector3 cameraRightVector;

	[SerializeField]
	private float cameraRotationMouseSpeed = 0.01f;
	[SerializeField]
	private float distance = 2;

	private float lookAxis = 1;


	void Awake(){
		InputManager.OnCameraRotationFloat += StandAloneRotationUpdate;
		InputManager.OnCameraRotationEnd += StandAloneReleaseCursor;
	}
	
	
	void OnDestroy(){
		InputManager.OnCameraRotationFloat -= StandAloneRotationUpdate;
		InputManager.OnCameraRotationEnd -= StandAloneReleaseCursor;
	}

	private void StandAloneRotationUpdate(float horizontal, float vertical){
		if(Mathf.Approximately(horizontal + vertical, 0)) return;

		if(Engine.GetCameraManager().isCameraRotationLocked()) return;
		
		// Rotation input is only applied when touch is enabled, and it hides the cursor.
		if(!Engine.IsTouchEnabled()) return;

		CursorManager.showCursor = false;


		// Only the x and z of this scaled right vector are used below, and the vertical input
		// supplies the y.
		cameraRightVector = Engine.GetPlayerCamera().transform.right * horizontal;
		lookAtPivot.Translate(new Vector3(cameraRightVector.x, vertical, cameraRightVector.z) * cameraRotationMouseSpeed);
		NormalizeLookAtPivotTranslation();
	}

	private void StandAloneReleaseCursor(){
		Cursor.lockState = CursorLockMode.None;
		CursorManager.showCursor = true;
	}


	private void NormalizeLookAtPivotTranslation(){
		float currentDistance = Vector3.Distance(lookAtPivot.position, transform.position);
		
		// Example with distance 2: a pivot 2.5 away is moved 0.5 back toward this object, and one
		// 1.5 away is moved 0.5 outward.
		if(currentDistance > distance){
			//mover contra o eixo da camara
			lookAtPivot.Translate((lookAtPivot.position - transform.position).normalized * (currentDistance - distance) * -1f);
		}else if(currentDistance < distance){
			lookAtPivot.Translate((lookAtPivot.position - transform.position).normalized * (distance - currentDistance));
		}
		return;
	}

}
