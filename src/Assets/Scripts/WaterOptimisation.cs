using UnityEngine;

public class WaterOptimisation : MonoBehaviour
{
	private MeshRenderer thisMeshRenderer;

	void Awake()
	{
		thisMeshRenderer = GetComponent<MeshRenderer>();
	}

	// The water is not drawn while the player cannot see it.
	public void HideMeshRenderer()
	{
		thisMeshRenderer.enabled = false;
	}

	public void ShowMeshRenderer()
	{
		thisMeshRenderer.enabled = true;
	}
}
