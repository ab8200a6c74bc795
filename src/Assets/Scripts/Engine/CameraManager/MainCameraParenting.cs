/*
 * Each LateUpdate, this copies the enabled state of a source camera onto this object's camera.
 * Depending on its flags, it also copies that camera's rotation, position and field of view. The
 * source is sceneCamera when assigned, otherwise the engine's player camera.
 */
using UnityEngine;

public class MainCameraParenting : MonoBehaviour {

	private Transform thisTransform;

	//parenting position and rotation
	public bool positionParenting = true;
	public bool rotationParenting = true;
	public bool fieldOfViewParenting;

	//parenting camera
	public Camera sceneCamera;

	void Start(){
		thisTransform = transform;
	}

	void LateUpdate () {
		if(sceneCamera != null){
			GetComponent<Camera>().enabled = sceneCamera.enabled;
			
			if(rotationParenting){
				thisTransform.rotation = sceneCamera.transform.rotation;
			}

			if(positionParenting){
				thisTransform.position = sceneCamera.transform.position;
			}

			if(fieldOfViewParenting){
				GetComponent<Camera>().fieldOfView = sceneCamera.fieldOfView;
			}
		}else{
			GetComponent<Camera>().enabled = Engine.GetPlayerCamera().enabled;

			// Without a scene camera, nothing beyond the enabled state is copied while the player
			// camera is disabled; the scene-camera branch copies regardless.
			if(Engine.GetPlayerCamera().enabled){
				if(rotationParenting){
					thisTransform.rotation = Engine.GetPlayerCamera().transform.rotation;
				}
				
				if(positionParenting){
					thisTransform.position = Engine.GetPlayerCamera().transform.position;
				}

				if(fieldOfViewParenting){
					GetComponent<Camera>().fieldOfView = Engine.GetPlayerCamera().fieldOfView;
				}
			}
		}
	}

}
