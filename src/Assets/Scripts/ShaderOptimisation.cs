/*
 * On old-generation devices, replaces the mesh renderer's material with the optimised one; objects
 * without a MeshRenderer are skipped.
 */
using UnityEngine;

public class ShaderOptimisation : MonoBehaviour {

	public Material optimisedMaterial;
	
	private MeshRenderer thisMeshRenderer;
	
	void Awake()
	{
		thisMeshRenderer = GetComponent<MeshRenderer>();
	
		if(thisMeshRenderer == null)
			return;
		
		if(Engine.GetDeviceGeneration() == DEVICE_GENERATION.OLD)
		{
			thisMeshRenderer.material = optimisedMaterial;
		}
	}
}
