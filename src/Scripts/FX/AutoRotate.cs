using UnityEngine;

/// <summary>
/// Once started, turns the object about its local Z axis at speed degrees per second (propellers, gears, valves).
/// </summary>
public class AutoRotate : MonoBehaviour
{
    public float speed = 100f;

    private bool rotating;

    public void StartRotating()
    {
        rotating = true;
    }

    private void Update()
    {
        if (rotating)
        {
            transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        }
    }
}
