/*
 * Each frame after movement, places a light billboard a fixed distance from the camera on the line
 * toward the tunnel exit and turns it to face the camera. It also shrinks and fades the billboard
 * as the camera moves away from the exit. Start takes the camera from the player camera and
 * overrides any value set in the inspector.
 */
using UnityEngine;

public class TunnelVolumetricLight : MonoBehaviour {

    public Transform cameraTransform;
    public Transform exitTransform;
    public MeshRenderer volumetricLightMeshRenderer;

    public float minAlphaDistance;
    public float minSizeDistance;

    public float volumetricDistance = 1.5f;

    public float maxSize = 1f;
    public float maxAlphaDistance = 60;
    public float maxSizeDistance = 60;

    private Vector3 direction;

    public float distance;
    public float alphaDistance;
    public float alphaValue;
    public float sizeDistance;
    public float size;

    void Start()
    {
        cameraTransform = Engine.GetPlayerCamera().transform;
    }

    void LateUpdate()
    {
        direction = (cameraTransform.position - exitTransform.position).normalized;
        // direction points from the exit to the camera, so the negated step puts the billboard
        // volumetricDistance units from the camera toward the exit.
        transform.position = cameraTransform.position + direction * -1f * volumetricDistance;
        transform.LookAt(cameraTransform.position);

        distance = Vector3.Distance(cameraTransform.position, exitTransform.position);
        // Mathf.Lerp clamps its t to 0..1, so alpha is 1 inside minAlphaDistance and 0 beyond
        // maxAlphaDistance; with min 0 and max 60, a distance of 15 gives t 0.25 and alpha 0.75.
        alphaDistance = (distance - minAlphaDistance) / (maxAlphaDistance - minAlphaDistance);
        alphaValue = Mathf.Lerp(1.0f, 0.0f, alphaDistance);

        sizeDistance = (distance - minSizeDistance) / (maxSizeDistance - minSizeDistance);
        size = Mathf.Lerp(maxSize, 0.0f, sizeDistance);

        volumetricLightMeshRenderer.transform.localScale = Vector3.one * size;

        // The tint goes onto the shared material, so every renderer that uses it fades together.
        volumetricLightMeshRenderer.sharedMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, alphaValue));
    }

}
