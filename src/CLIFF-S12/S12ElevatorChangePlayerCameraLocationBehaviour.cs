/*
 * Runs a one-shot cinematic camera move when the player taps this object, then swaps which
 * colliders are active depending on whether the elevator is at the pool. Behave locks touch input
 * and starts SequentialBehave, which waits for the whole cinematic to finish before touching any
 * collider. It then turns off its own collider and gives input back. The behaveIsDone flag stops a
 * second tap from starting the sequence again while it is still running. The editor gizmo draws
 * the object's collider shape in the chosen color.
 */
using UnityEngine;
using System.Collections;

/*=============================================================================
 * Class S12ElevatorChangePlayerCameraLocationBehaviour
 *==============================================================================*/
/// <summary>
/// This class handles S12ElevatorChangePlayerCameraLocation objects behaviour<br>
/// </summary>
[AddComponentMenu("Behaviours/S12-Cliff/S12ElevatorChangePlayerCameraLocationBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12ElevatorChangePlayerCameraLocationBehaviour : InteractiveObjectBehaviour
{

    public CinematicCameraController ccc;
    public Color color;
    public Collider[] colliderToEnableForPoolLocation;
    public Collider[] colliderToDisableForPoolLocation;
    public Collider[] colliderToEnableForBinLocation;
    public Collider[] colliderToDisableForBinLocation;

    /// <summary>
    /// True while idle; set to false for the length of the sequence so repeated taps are ignored.
    /// </summary>
    bool behaveIsDone = true;
    
	public override
	void Behave()
    {
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }

    /// <summary>
    /// The wait uses the total duration reported by the camera manager. The collider changes
    /// therefore happen only after the camera has arrived.
    /// </summary>
    IEnumerator SequentialBehave( )
	{
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(ccc);
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

	    // The pool flag picks one of the two pairs of arrays. The pair for the other location is
	    // left as it is.
	    if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_ELEVATOR_POOL_POSITION))
	    {
	        foreach (var item in colliderToEnableForPoolLocation)
	        {
	            item.enabled = true;
	        }
            foreach (var item in colliderToDisableForPoolLocation)
	        {
	            item.enabled = false;
	        }
	    }
	    else
	    {
	        foreach (var item in colliderToEnableForBinLocation)
	        {
	            item.enabled = true;
	        }
	        foreach (var item in colliderToDisableForBinLocation)
	        {
	            item.enabled = false;
	        }
	    }

        // Turning off this object's own collider means it cannot be tapped again after the move.
        GetComponent<Collider>().enabled = false;
        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
        yield return null;
    }
    
    void OnDrawGizmos()
    {
        MyGizmo();
    }

    void OnDrawGizmosSelected()
    {
        MyGizmo();
    }

    void MyGizmo()
    {
        Gizmos.color = color;

        // Drawing in local space makes the unit cube or sphere below follow this object's
        // position, rotation and scale.
        Gizmos.matrix = transform.localToWorldMatrix;

        // A box and a sphere are checked separately, so an object with both gets both shapes
        // drawn.
        if (GetComponent<Collider>() != null)
        {
            if (GetComponent<BoxCollider>() != null)
            {
                Gizmos.DrawCube(Vector3.zero, Vector3.one);
            }

            if (GetComponent<SphereCollider>() != null)
            {
                Gizmos.DrawSphere(Vector3.zero, 1);
            }
        }
    }
}
