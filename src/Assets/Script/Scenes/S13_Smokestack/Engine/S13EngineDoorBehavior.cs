/*
 * Toggles the engine access door, which only moves while the engine is stopped. Its open state
 * lives in S13_ENGINE_DOOR_OPENED, which the MAIN engine button reads to refuse starting. On load,
 * Start snaps the open animation to its last frame if the flag is saved as set. Each tap runs
 * SequentialBehave behind behaveIsDone, plays the open clip with open or close arguments, flips
 * the flag and saves.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13EngineDoorBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S13EngineDoorBehaviour : InteractiveObjectBehaviour
{
    public AudioSource doorAudioSource;
    public AudioClip doorOpenAudioClip;
    public AudioClip doorCloseAudioClip;

    #region private_properties
    private bool behaveIsDone = true;

    /// <summary>
    /// One clip serves both opening and closing; only the arguments passed with it differ.
    /// </summary>
    private const string doorOpenAnimation = "engine-door-open"; 
    #endregion

    #region public_methods
    public override void Behave()
    {
        if (behaveIsDone)
        {
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }
    #endregion

    #region private_methods

    private void Start()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_DOOR_OPENED))
        {
            AnimationManager.SetAnimationToEndFrame(gameObject, doorOpenAnimation);
        }
    }

    private IEnumerator SequentialBehave()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_STOPED))
        {
            if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_DOOR_OPENED))
            {
                doorAudioSource.clip = doorOpenAudioClip;
                doorAudioSource.pitch = Random.Range(.99f, 1.02f);
                doorAudioSource.Play();
                AnimationManager.PlayAnimation(gameObject, doorOpenAnimation);
                // The flag is set as the animation starts, before the wait.
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_ENGINE_DOOR_OPENED);
                yield return new WaitForSeconds(GetComponent<Animation>()[doorOpenAnimation].length);
            }
            else
            {
                doorAudioSource.clip = doorCloseAudioClip;
                doorAudioSource.pitch = Random.Range(.99f, 1.02f);
                doorAudioSource.Play();
                // Closing plays the same clip with the true flag at 1.4 speed. The wait divides
                // the clip length by the same 1.4, so a 1.4 s clip takes 1 s.
                AnimationManager.PlayAnimation(gameObject, doorOpenAnimation,true, 1.4f);
                Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_ENGINE_DOOR_OPENED);
                yield return new WaitForSeconds(GetComponent<Animation>()[doorOpenAnimation].length/1.4f);
            }
            IOManager.SaveGame();
        }
        else
        {
            // With the engine running, the door stays shut and a dialog explains why.
            Engine.GetDialogBallon().Pop("D13_ENGINE_DOOR");
        }
        behaveIsDone = true;
        yield return null;
    }

    #endregion
}
