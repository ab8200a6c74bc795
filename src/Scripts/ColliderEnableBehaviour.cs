/*
 * When triggered, switches on every collider in enableColliders and then switches off every
 * collider in disableColliders. A collider listed in both ends up disabled, because the disable
 * pass runs second.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/Generic/ColliderEnableBehaviour")]
public class ColliderEnableBehaviour : InteractiveObjectBehaviour
{
    public Collider[] enableColliders;
    public Collider[] disableColliders;

    public override void Behave()
    {
        foreach (Collider collider in enableColliders)
        {   
            collider.enabled = true; 
        }
        foreach (Collider collider in disableColliders)
        {   
            collider.enabled = false; 
        }
    }
}
