/*
 * Shows one of six engine lights and keeps its light-off flag in step with its animation. Start
 * maps the light to its flag and poses the light from it. LightOn and LightOff both run
 * LightSwitch, which plays the clip, writes the flag and waits out the clip before another switch
 * is accepted.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/Engine Puzzle/S13EngineLightBehaviour")]
public class S13EngineLightBehaviour : MonoBehaviour {

    public enum ENGINE_LIGHT {
        LIGHT_1,
        LIGHT_2,
        LIGHT_3,
        LIGHT_4,
        LIGHT_5,
        LIGHT_6
    }

    public ENGINE_LIGHT _light;

    private const string lightAnimation = "engine-light-on";

    private FLAG_STATE_ID lightOffState;
    /// <summary>
    /// While false a switch is running, and LightOn or LightOff calls finish without effect, so a
    /// request made mid-animation is dropped rather than queued.
    /// </summary>
    private bool behaveIsDone = true;

    #region PUBLIC_BEHAVIOUR_FUNCTIONS 
    public IEnumerator LightOn() {
        if (behaveIsDone) {
            behaveIsDone = false;
            yield return StartCoroutine(LightSwitch(true));
        }
        yield return null;

    }

    public IEnumerator LightOff() {
        if (behaveIsDone) {
            behaveIsDone = false;
            yield return StartCoroutine(LightSwitch(false));
        }
        yield return null;
    }
    #endregion PUBLIC_BEHAVIOUR_FUNCTIONS 

    #region MONOBEHAVIOUR METHODS

    void Start() {

        switch (_light) {
            case ENGINE_LIGHT.LIGHT_1:
                lightOffState = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_1;
                break;
            case ENGINE_LIGHT.LIGHT_2:
                lightOffState = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_2;
                break;
            case ENGINE_LIGHT.LIGHT_3:
                lightOffState = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_3;
                break;
            case ENGINE_LIGHT.LIGHT_4:
                lightOffState = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_4;
                break;
            case ENGINE_LIGHT.LIGHT_5:
                lightOffState = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_5;
                break;
            case ENGINE_LIGHT.LIGHT_6:
                lightOffState = FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_6;
                break;
        }

        if (Engine.GetGameObjectsState().GetState(lightOffState)) {
            // Off is the first frame of the light clip and on is its end frame.
            AnimationManager.SetAnimationToFirstFrame(gameObject, lightAnimation);
        } else {
            AnimationManager.SetAnimationToEndFrame(gameObject, lightAnimation);
        }
    }
    #endregion

    private IEnumerator LightSwitch(bool lightOn) {
        if (lightOn) {
            AnimationManager.PlayAnimation(gameObject, lightAnimation);
            // The flag changes as the animation starts, so any flag read during the animation
            // already sees the new state.
            Engine.GetGameObjectsState().UnsetState(lightOffState);
        } else {
            AnimationManager.PlayAnimation(gameObject, lightAnimation, true);
            Engine.GetGameObjectsState().SetState(lightOffState);
        }
        // The guard is released only after the full clip length.
        yield return new WaitForSeconds(GetComponent<Animation>()[lightAnimation].length);
        behaveIsDone = true;
        yield return null;
    }
}
