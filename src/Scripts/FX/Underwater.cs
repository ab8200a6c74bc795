/*
 * Makes the player camera's projection matrix wobble for an underwater look. Starting the effect
 * saves the camera's current projection as a base. Each frame, Update adds slow sine offsets to
 * two off-diagonal terms of that base. Stopping switches the effect off and resets the camera to
 * its default projection.
 */
using UnityEngine;

public class Underwater : MonoBehaviour {
    private Camera underwaterCamera;

    public bool autoStart = false;

    private Matrix4x4 originalProjection;
    private Matrix4x4 underwaterProjection;

    private bool unerwaterEnabled = false;

    void Start()
    {
        if (autoStart)
        {
            StartUnderwaterProjection();
        }
    }

    public void StartUnderwaterProjection()
    {
        // The camera is fetched on first use, so either Start or Stop can be the first call.
        if (underwaterCamera == null)
        {
            underwaterCamera = Engine.GetPlayerCamera();
        }

        originalProjection = underwaterCamera.projectionMatrix;
        underwaterProjection = originalProjection;

        unerwaterEnabled = true;
    }

    public void StopUnderWaterProjection()
    {
        if (underwaterCamera == null)
        {
            underwaterCamera = Engine.GetPlayerCamera();
        }

        unerwaterEnabled = false;

        underwaterCamera.ResetProjectionMatrix();
    }

    void Update()
    {
        if (unerwaterEnabled)
        {
            // Rebuilding from the saved base each frame keeps the offsets from piling up; each
            // term swings by at most ±0.1, at 1.2 and 1.5 radians per second.
            underwaterProjection = originalProjection;
            underwaterProjection.m01 += Mathf.Sin(Time.time * 1.2f)*0.1f;
            underwaterProjection.m10 += Mathf.Sin(Time.time * 1.5f)*0.1f;
            underwaterCamera.projectionMatrix = underwaterProjection;
        }
    }
}
