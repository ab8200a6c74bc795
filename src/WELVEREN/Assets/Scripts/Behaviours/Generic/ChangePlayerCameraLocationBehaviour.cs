/*
 * Runs a cinematic camera move when triggered: input is disabled, the mask opens, and the camera
 * animation plays for the manager's total duration. After that, the listed colliders are switched
 * on and off, this object's collider is set to enableColliderAtEnd, input comes back and the mask
 * closes. In the editor, the trigger volume is drawn as a coloured box or sphere.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/Generic/ChangePlayerCameraLocationBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class ChangePlayerCameraLocationBehaviour : InteractiveObjectBehaviour {

    public CinematicCameraController ccc;
    public Color color;
    public Collider[] colliderToEnable;
    public Collider[] colliderToDisable;

    [SerializeField]
    private bool enableColliderAtEnd;

    private bool behaveIsDone = true;

    public override void Behave() {
        // Triggers are ignored while a sequence runs; only EndSequence resets the flag.
        if (behaveIsDone) {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }

    private IEnumerator SequentialBehave() {

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(ccc);
        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
        EndSequence();
    }

    private void EndSequence() {

        foreach (Collider collider in colliderToEnable) {
            collider.enabled = true;   
        }

        foreach (Collider collider in colliderToDisable) {
            collider.enabled = false;   
        }

        // This runs after the listed colliders, so the value wins if this object's own collider
        // also appears in either list.
        GetComponent<Collider>().enabled = enableColliderAtEnd;

        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
        Engine.GetCameraManager().CinematicMaskClose();
    }

    void OnDrawGizmos()  {
        if (GetComponent<Collider>().enabled) {
            MyGizmo();
        }
    }

    void OnDrawGizmosSelected()  {
        MyGizmo();
    }

    private void MyGizmo() {
        Gizmos.color = color;
        // Shapes are drawn in the object's local space, so its position, rotation and scale apply
        // to them.
        Gizmos.matrix = transform.localToWorldMatrix;

        if (GetComponent<Collider>() != null) {
            if (GetComponent<BoxCollider>() != null) {
                Gizmos.DrawCube(Vector3.zero, Vector3.one);
            } else if (GetComponent<SphereCollider>() != null) {
                Gizmos.DrawSphere(Vector3.zero, GetComponent<SphereCollider>().radius);
            }
        }
    }
}
