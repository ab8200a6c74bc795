using UnityEngine;

/// <summary>
/// While enabled, moves the object back and forth along its local X axis around where it started (a saw's stroke).
/// </summary>
public class OscillateAnimation : MonoBehaviour
{
    public float amplitude = 0.1f;
    public float speed = 20f;

    private Vector3 startLocalPosition;

    private void Awake()
    {
        startLocalPosition = transform.localPosition;
    }

    private void Update()
    {
        transform.localPosition = startLocalPosition + Vector3.right * (Mathf.Sin(Time.time * speed) * amplitude);
    }
}
