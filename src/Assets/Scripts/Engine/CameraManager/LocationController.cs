/*
 * Marks where the player starts, where the camera starts and what the camera looks at, and draws
 * these in the editor. It shows a unit cube oriented by the player transform with a blue ray along
 * its forward axis, a small cube at the camera position, a sphere at the look-at point, and a cyan
 * line between the last two. Unselected, the shapes are solid; when selected, wireframes are
 * drawn.
 */
using UnityEngine;

public class LocationController : MonoBehaviour
{
	public Transform playerInitTransform;

	public Transform cameraInitPosition;
	public Transform cameraInitLookAtPositio;

	void OnDrawGizmosSelected(){
		//Player gizmos Transform
		Gizmos.color = Color.green;
		// Drawing at the origin under a transform's localToWorldMatrix places the shape with that
		// transform's position, rotation and scale. The matrix stays set until it is reset to
		// identity before the world-space draws.
		Gizmos.matrix = playerInitTransform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);

		//rotation
		Gizmos.color = Color.blue;
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawRay(playerInitTransform.position, playerInitTransform.forward);

		//Camera position Gizmos
		Gizmos.color = Color.cyan;
		Gizmos.matrix = cameraInitPosition.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one * 0.2f);

		//Camera LookAt Gizmos
		Gizmos.color = Color.cyan;
		Gizmos.matrix = cameraInitLookAtPositio.localToWorldMatrix;
		Gizmos.DrawWireSphere(Vector3.zero, 0.2f);

		//Camera Line
		Gizmos.color = Color.cyan;
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawLine(cameraInitPosition.position, cameraInitLookAtPositio.position);
	}

	void OnDrawGizmos(){
		//Player gizmos Transform
		Gizmos.color = new Color(0, 1, 0, 0.5F);
		Gizmos.matrix = playerInitTransform.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.zero, Vector3.one);

		//rotation
		Gizmos.color = Color.blue;
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawRay(playerInitTransform.position, playerInitTransform.forward);
		
		//Camera position Gizmos
		Gizmos.color = Color.cyan;
		Gizmos.matrix = cameraInitPosition.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.zero, Vector3.one * 0.2f);
		
		//Camera LookAt Gizmos
		Gizmos.color = Color.cyan;
		Gizmos.matrix = cameraInitLookAtPositio.localToWorldMatrix;
		Gizmos.DrawSphere(Vector3.zero, 0.2f);

		//Camera Line
		Gizmos.color = Color.cyan;
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawLine(cameraInitPosition.position, cameraInitLookAtPositio.position);
	}
}
