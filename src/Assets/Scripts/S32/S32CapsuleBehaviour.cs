/*
 * Moves the player with the arriving capsule during the chapter intro. The player is parented to
 * the capsule's anchor while the intro clip runs. The propeller spins for exactly the clip's
 * length.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// S32_Desert_Ruins. Capsule behavior.
/// </summary>
[AddComponentMenu("Behaviours/S32-Desert Ruins/S32CapsuleBehaviour")]
public class S32CapsuleBehaviour : InteractiveObjectBehaviour
{
    public Transform capsuleLocation;
    public AnimationClip capsuleIntroAnimationClip;
    public S31CapsulePropellerBaseBehaviour propellerBehaviour;

	void Start () 
	{
	}

    public override void Behave()
    {
        Engine.GetDialogBallon().Pop("D32_CAPSULE_EXAMINE");
    }

    /// <summary>
    /// Starts the coroutine and returns the clip length at once, so the caller can run its own
    /// timing in parallel and still know when the capsule stops.
    /// </summary>
    public float CapsuleIntro()
    {
        StartCoroutine(CapsuleIntroCoroutine());
        return capsuleIntroAnimationClip.length;
    }

    public IEnumerator CapsuleIntroCoroutine()
    {
		Engine.GetCharacterMotor().Locate(capsuleLocation);
        // Parenting lets the character ride the animated capsule instead of staying at the spot
        // where it was placed.
        Engine.GetCharacterMotor().ParentingEnable(capsuleLocation, true);

        propellerBehaviour.StartRotate();
        AnimationManager.PlayAnimation(this.gameObject, capsuleIntroAnimationClip.name);
        yield return new WaitForSeconds(capsuleIntroAnimationClip.length);
		Engine.GetCharacterMotor().ParentingDisable();
        propellerBehaviour.StopRoate();      
    }
}
