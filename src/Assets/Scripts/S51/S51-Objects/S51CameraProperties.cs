using UnityEngine;

// The mind palace background camera: its clear colour and the scene's ambient light change together.
public class S51CameraProperties : MonoBehaviour
{
	public void SetBGColor(Color backgroundColor, Color ambientLightColor)
	{
		GetComponent<Camera>().backgroundColor = backgroundColor;
		RenderSettings.ambientLight = ambientLightColor;
	}
}
