/*
 * Keeps the tunnel light script disabled until any collider enters this trigger, and then enables
 * it permanently.
 */
using UnityEngine;

public class TunnelVolumetricTrigger : MonoBehaviour
{
    public TunnelVolumetricLight tunnelVolumetricLight;

    void Start()
    {
        tunnelVolumetricLight.enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        tunnelVolumetricLight.enabled = true;
    }
}
