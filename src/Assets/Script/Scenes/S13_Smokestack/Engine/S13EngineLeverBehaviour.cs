/*
 * Drives one of three engine levers. Start binds the lever to its own lever-down and light-off
 * flags and poses it from the saved lever-down flag. Behave runs SequentialBehave one at a time,
 * and that coroutine acts only while the engine is stopped. A lever that is down is pulled: if its
 * light-off flag is still set it springs back, otherwise it stays up, turns its light on and saves
 * the game.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/Engine Puzzle/S13EngineLeverBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S13EngineLeverBehaviour : InteractiveObjectBehaviour
{

    public enum ENGINE_LEVER
    {
        LEVER_1,
        LEVER_2,
        LEVER_3
    }

    public ENGINE_LEVER lever;
    public GameObject leverPivot;
    public S13EngineLightBehaviour lightBehaviour;
    public AudioSource leverAudioSource;
    public AudioSource leverBlockedAudioSource;

    private const string leverAnimation = "engine-lever-push";
    private const float LEVER_ANIMATION_SPEED = 1.2f;

    private FLAG_STATE_ID leverDown;
    private FLAG_STATE_ID lightOff;
    /// <summary>
    /// Guards SequentialBehave against overlapping runs; Behave clears it and every path of the
    /// coroutine sets it again at the end.
    /// </summary>
    private bool behaveIsDone = true;

    #region MONOBEHAVIOUR
    public override void Behave()
    {
        if (behaveIsDone)
        {
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }
    void Start()
    {
        switch (lever)
        {
            case ENGINE_LEVER.LEVER_1:
                leverDown = FLAG_STATE_ID.S13_LEVER_1_DOWN;
                lightOff = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_1;
                break;
            case ENGINE_LEVER.LEVER_2:
                leverDown = FLAG_STATE_ID.S13_LEVER_2_DOWN;
                lightOff = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_2;
                break;
            case ENGINE_LEVER.LEVER_3:
                leverDown = FLAG_STATE_ID.S13_LEVER_3_DOWN;
                lightOff = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_3;
                break;
        }

        // A lever not flagged down is shown at the end frame of the push clip.
        if (!Engine.GetGameObjectsState().GetState(leverDown))
        {
            AnimationManager.SetAnimationToEndFrame(leverPivot, leverAnimation);
        }
    }

    #endregion

    /// <summary>
    /// Plays the push clip with the true flag and marks the lever down, so the next Behave while
    /// the engine is stopped will pull it.
    /// </summary>
    public void LeverDown()
    {
        leverAudioSource.pitch = Random.Range(0.99f, 1.01f);
        leverAudioSource.Play();

        AnimationManager.PlayAnimation(leverPivot, leverAnimation, true, LEVER_ANIMATION_SPEED);
        Engine.GetGameObjectsState().SetState(leverDown);
    }

    private IEnumerator SequentialBehave()
    {
        // While the engine runs, every lever only shows a dialog.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_STOPED))
        {
            if (Engine.GetGameObjectsState().GetState(leverDown))
            {
                leverAudioSource.pitch = Random.Range(0.99f, 1.01f);
                leverAudioSource.Play();

                AnimationManager.PlayAnimation(leverPivot, leverAnimation, LEVER_ANIMATION_SPEED);
                // Waits the clip length divided by the playback speed, e.g. a 1.2 s clip at speed
                // 1.2 takes 1 s.
                yield return new WaitForSeconds(leverPivot.GetComponent<Animation>()[leverAnimation].length / LEVER_ANIMATION_SPEED);

                if (Engine.GetGameObjectsState().GetState(lightOff))
                {
                    leverAudioSource.Play();
                    AnimationManager.PlayAnimation(leverPivot, leverAnimation, true, LEVER_ANIMATION_SPEED);
                    yield return new WaitForSeconds(leverPivot.GetComponent<Animation>()[leverAnimation].length / LEVER_ANIMATION_SPEED);
                }
                else
                {
                    // Clearing lever-down first keeps a repeated Behave from pulling this lever
                    // again.
                    Engine.GetGameObjectsState().UnsetState(leverDown);
                    yield return StartCoroutine(lightBehaviour.LightOn());
                    IOManager.SaveGame();
                }
            }
        }
        else
        {
            Engine.GetDialogBallon().Pop("D13_ENGINE_IS_WORKING");
        }
        behaveIsDone = true;
        yield return null;
    }

}
