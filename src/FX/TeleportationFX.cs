/*
 * Runs a teleport effect. Start hides the rays mesh and flattens its height to zero. The
 * Teleportation coroutine plays the sound and the ray animation, starts the character motor's
 * teleport 0.4 seconds in, and then waits out the rest of the clip.
 */
using System.Collections;
using UnityEngine;

public class TeleportationFX : MonoBehaviour
{

    public GameObject teleportationRays;

    public AnimationClip teleportationAnimationClip;

    public AudioSource teleportationAudioSource;

    // Use this for initialization
    void Start()
    {
        teleportationRays.GetComponent<MeshRenderer>().enabled = false;
        teleportationRays.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
    }

    public IEnumerator Teleportation(TELEPORTATION_TYPE teleportationType)
    {
        teleportationAudioSource.Play();
        AnimationManager.PlayAnimation(teleportationRays, teleportationAnimationClip.name);
        yield return new WaitForSeconds(0.4f);
        Engine.GetCharacterMotor().TeleportationBegin(teleportationType);
        // With a 1.5 s clip this waits another 1.1 s, so a caller yielding on the coroutine
        // resumes when the clip ends.
        yield return new WaitForSeconds(teleportationAnimationClip.length - 0.4f);

    }
}
