/*
 * Writes the graphics device name, version and shader level to the text mesh at start.
 */
using UnityEngine;

public class SystemInfoDisplay :  MonoBehaviour
{
	public TextMesh textMesh;
	
	
	void Start ()
	{
		string msg = SystemInfo.graphicsDeviceName +"\n"+SystemInfo.graphicsDeviceVersion +
					 "\nShader Model " + SystemInfo.graphicsShaderLevel;

		textMesh.text = msg;
	}
}
