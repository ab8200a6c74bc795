/*
 * Drives the elevator door that brings out the mountain creature, and gives its timing to other
 * scripts. ShowCreature, called by the bells puzzle, runs EnableCreature once. The door goes down,
 * the creature is switched on, the door rises and the player walks to the conversation spot before
 * touch is unlocked. AnimateDoorDown and AnimateDoorUp return how long the door takes so callers
 * can wait on it.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Behaviours/S25-Mountain Valley/S25DoorBehaviour")]
public class S25DoorBehaviour : InteractiveObjectBehaviour 
{
    public GameObject mountainCreature = null;
    public CinematicCameraController cccCreature = null;
    public CharacterMotionController pathConversation = null;

    public TransformLerpAnimation doorLerpAnimation = null;
    public Transform upDoorLocation = null;
    public Transform downDoorLocation = null;

    public AudioSource elevatorAudioSource = null;
    public AudioClip elevatorDownAudioClip = null;
    public AudioClip elevatorUpAudioClip = null;

    /// <summary>
    /// False while EnableCreature runs; Behave and ShowCreature both do nothing during that time.
    /// </summary>
    private bool behaveisDone = true;

    private void Start()
    {
        mountainCreature.SetActive(false);
    }

	public override void Behave()
    {
        if (behaveisDone)
			Engine.GetDialogBallon().Pop("D25_DOOR");
	}

    public void ShowCreature()
    {
        if (behaveisDone)
        {
            behaveisDone = false;
            StartCoroutine(EnableCreature());
        }
    }

    public float AnimateDoorDown()
    {
        elevatorAudioSource.PlayOneShot(elevatorDownAudioClip);
        doorLerpAnimation.Lerp(downDoorLocation, 3.0f);

        // Must match the lerp duration passed above, since callers wait exactly this long.
        return 3.0f;
    }

    public float AnimateDoorUp()
    {
        StartCoroutine( _AnimateDoorUp() );

        return 3.0f;
    }

    public IEnumerator _AnimateDoorUp()
    {
        doorLerpAnimation.Lerp(upDoorLocation, 3.0f);

        yield return new WaitForSeconds(1f);

        elevatorAudioSource.PlayOneShot(elevatorUpAudioClip);
    }

    private IEnumerator EnableCreature()
    {
        Engine.SetTouchEnabled(false);

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccCreature);

        yield return new WaitForSeconds(AnimateDoorDown());

        mountainCreature.SetActive(true);

        // AnimateDoorUp reports 3 seconds but only 2 are waited, so the walk starts while the door
        // is still rising.
        yield return new WaitForSeconds(AnimateDoorUp() - 1f);

        // Character Motor.
        yield return new WaitForSeconds( Engine.GetCharacterMotor().Move(pathConversation) );

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S25_CREATURE_APPEARED);

        Engine.SetTouchEnabled(true);

        Engine.GetCameraManager().CinematicMaskClose();

        behaveisDone = true;
    }
}
