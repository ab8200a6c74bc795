/*
 * Writes the screen width and height into the shared material's _ScreenParams vector once, at
 * Start.
 */
using UnityEngine;

public class PixelPanelScreenSize : MonoBehaviour {
	
	private MeshRenderer thisMeshRenderer;
	
	private void Start () {
		thisMeshRenderer = GetComponent<MeshRenderer>();
		thisMeshRenderer.sharedMaterial.SetVector("_ScreenParams", new Vector4(Screen.width, Screen.height, 0f, 0f));
	}

}
