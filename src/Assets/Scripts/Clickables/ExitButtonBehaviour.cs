/*
 * Hides this button and makes it unclickable by turning off its collider and renderer on Start;
 * Behave does nothing.
 */
using UnityEngine;

[RequireComponent( typeof( InteractiveObject ) )]
[AddComponentMenu("Behaviours/GUI/ExitButtoBehaviour")]
public class ExitButtoBehaviour : InteractiveObjectBehaviour
{
    private void Start()
    {
        GetComponent<Collider>().enabled = false;
        GetComponent<MeshRenderer>().enabled = false;
    }

    public override void Behave()
    {
    }
}
