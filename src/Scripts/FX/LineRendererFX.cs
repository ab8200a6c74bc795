/*
 * Keeps a line renderer's points on a list of transforms: Start sets the point count once, and
 * Update copies their world positions every frame, in edit mode too.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class LineRendererFX : MonoBehaviour
{
    public Transform[] positions;
    private LineRenderer lineRenderer;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        // The point count is set only here, so a later change to the length of positions does not
        // resize the line.
        lineRenderer.positionCount = positions.Length;
       
    }

    void Update()
    {
        for (int i = 0; i < positions.Length; i++)
        {
            lineRenderer.SetPosition(i, positions[i].position);
        }
    }
}
