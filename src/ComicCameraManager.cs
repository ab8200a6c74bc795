/*
 * Tweens an orthographic camera's local position and size over time. MoveCamera and ZoomCamera
 * record the current value, a target and a duration, then raise a flag. Update advances each
 * active tween by frame time until its timer reaches the duration. SetPosition and SetZoom jump at
 * once and clear the matching flag, so a running tween does not overwrite the jump on the next
 * frame. Movement and zoom keep separate state and can run at the same time.
 */
using UnityEngine;

public class ComicCameraManager : MonoBehaviour {

	public 	Camera	_camera;
	bool 	moveCamera			= false;
	Vector3 cameraStartPosition	= Vector3.zero;
	Vector3 cameraEndPosition	= Vector3.zero;
	float	cameraMoveDuration	= 0;
	float	cameraMoveTimer		= 0;
	float	_x					= 0;	

	bool	zoomCamera			= false;
	float 	cameraStartZoom		= 0;
	float 	cameraEndZoom		= 0;
	float	cameraZoomDuration	= 0;
	float	cameraZoomTimer		= 0;
	float	_zoom				= 0;

	public void SetZoom(float newZoom) {
		zoomCamera 					= false;
		_camera.orthographicSize 	= newZoom;
	}
	public void SetPosition(Vector3 newPosition) {
		moveCamera 					= false;
		_camera.transform.localPosition = newPosition;
	}
	public void MoveCamera(Vector3 newPosition, float duration) {
		moveCamera 					= false;
		cameraStartPosition 		= _camera.transform.localPosition;
		cameraEndPosition 			= newPosition;
		cameraMoveDuration 			= duration;
		cameraMoveTimer 			= 0.0f;
		moveCamera 					= true;
	}

	public void ZoomCamera(float newZoom, float duration) {
		zoomCamera 					= false;
		cameraStartZoom 			= _camera.orthographicSize;
		cameraEndZoom 				= newZoom;
		cameraZoomDuration 			= duration;
		cameraZoomTimer 			= 0.0f;
		zoomCamera 					= true;
	}

	void Update() {
		if (moveCamera == true)
		{
			cameraMoveTimer 		+= Time.deltaTime;
			_x 						= cameraMoveTimer / cameraMoveDuration;
			// Eases the linear fraction with 3x² − 2x³, so the move starts and ends slowly: x =
			// 0.25 becomes 0.15625, and 0.5 stays 0.5.
			_x 						= Mathf.Pow(_x, 2) * 3 - Mathf.Pow(_x, 3) * 2;
			_camera.transform.localPosition = Vector3.Lerp(cameraStartPosition, cameraEndPosition, _x);
			if (cameraMoveTimer >= cameraMoveDuration)
			{
				moveCamera 			= false;
			}
		}
		if (zoomCamera == true)
		{
			cameraZoomTimer 		+= Time.deltaTime;
			_zoom 					= cameraZoomTimer / cameraZoomDuration;
			_camera.orthographicSize = Mathf.SmoothStep(cameraStartZoom, cameraEndZoom, _zoom);
			if (cameraZoomTimer >= cameraZoomDuration)
			{
				zoomCamera 			= false;
			}
		}
	}
}
