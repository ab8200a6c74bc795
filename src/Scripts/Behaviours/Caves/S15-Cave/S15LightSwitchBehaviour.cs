/*
 * Drives a cave lever that switches the scene's lights on or off, with the current state stored in
 * the lights-on flag. Init is called from outside and snaps the lever and lamp animations to their
 * end or first frame. It also sets the organ glass renderer and colliders to match and applies the
 * matching lightmap. Behave blocks touch and runs SequentialBehave, which flips the flag first,
 * then plays the lever, lamps, sound and lightmap change, and saves the game. LightmapSwitch reads
 * the flag rather than taking an argument, so the flag must be updated before it is called.
 */
#region USING_DIRECTIVES

using System.Collections;
using WELVEREX.FX.Lighting;
using UnityEngine;

#endregion

[AddComponentMenu("Behaviours/S15-Cave/S15LightSwitchBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S15LightSwitchBehaviour : InteractiveObjectBehaviour
{
    #region FIELDS

    public GameObject lever;
    /// <summary>
    /// Lamp groups that are animated together. yellowLamp must hold at least one element, because
    /// the switch-on timing reads the clip length from yellowLamp[0].
    /// </summary>
    public GameObject[] yellowLamp;
    public GameObject[] cyanLamp;
    public MeshRenderer organGlass;
    /// <summary>
    /// Colliders that are enabled only while the lights are off; every state change toggles all of
    /// them.
    /// </summary>
    public Collider[] lightOffColliders;
    public AudioSource leverAudioSource;
    public AudioSource lightsAudioSource;

    private static string pushLeverAnimation = "engine-lever-push";
    private static string lampOnYellowAnimation = "lamp-on-yellow";
    private static string lampOnCyanAnimation = "lamp-on-cyan";

    /// <summary>
    /// Re-entry guard, cleared in Behave and restored at the end of SequentialBehave.
    /// </summary>
    private bool behaveIsDone = true;

    #endregion

    #region PUBLIC_METHODS

    public void Init()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LIGHTS_ON))
        {
            AnimationManager.SetAnimationToEndFrame(lever, pushLeverAnimation);
            foreach (GameObject ll in yellowLamp)
            {
                AnimationManager.SetAnimationToEndFrame(ll, lampOnYellowAnimation);
            }
            foreach (GameObject ll in cyanLamp)
            {
                AnimationManager.SetAnimationToEndFrame(ll, lampOnCyanAnimation);
            }
            organGlass.enabled = true;
            foreach (Collider ll in lightOffColliders)
            {
                ll.enabled = false;
            }
        }
        else
        {
            AnimationManager.SetAnimationToFirstFrame(lever, pushLeverAnimation);
            foreach (GameObject ll in yellowLamp)
            {
                AnimationManager.SetAnimationToFirstFrame(ll, lampOnYellowAnimation);
            }
            foreach (GameObject ll in cyanLamp)
            {
                AnimationManager.SetAnimationToFirstFrame(ll, lampOnCyanAnimation);
            }
            organGlass.enabled = false;
            foreach (Collider ll in lightOffColliders)
            {
                ll.enabled = true;
            }
        }
        // Applied after the objects are set, so the lightmap follows the same flag that was just
        // read.
        LightmapSwitch();
    }

    public override void Behave()
    {
        if (behaveIsDone)
        {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(SequentialBehave());
        }
    }

    private IEnumerator SequentialBehave()
    {
        // Switching off: everything starts at once at double speed with the true flag, and the
        // lights sound is pitched down to 0.8.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LIGHTS_ON))
        {
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S15_LIGHTS_ON);
            leverAudioSource.Play();
            AnimationManager.PlayAnimation(lever, pushLeverAnimation, true, 2);
            lightsAudioSource.pitch = 0.8f;
            lightsAudioSource.Play();
            LightmapSwitch();
            foreach (GameObject ll in yellowLamp)
            {
                AnimationManager.PlayAnimation(ll, lampOnYellowAnimation, true, 2);
            }
            foreach (GameObject ll in cyanLamp)
            {
                AnimationManager.PlayAnimation(ll, lampOnCyanAnimation, true, 2);
            }
            organGlass.enabled = false;
            foreach (Collider ll in lightOffColliders)
            {
                ll.enabled = true;
            }
            // At speed 2 the lever clip plays in half its length, so a 2 s clip gives a 1 s wait.
            yield return new WaitForSeconds(
                lever.GetComponent<Animation>()[pushLeverAnimation].length / 2);
        }
        else
        {
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S15_LIGHTS_ON);
            leverAudioSource.Play();
            // Switching on: the lever plays first at double speed, and the lamps start only after
            // its half-length wait.
            AnimationManager.PlayAnimation(lever, pushLeverAnimation, 2);
            yield return new WaitForSeconds(
                lever.GetComponent<Animation>()[pushLeverAnimation].length / 2);
            foreach (GameObject ll in yellowLamp)
            {
                AnimationManager.PlayAnimation(ll, lampOnYellowAnimation);
            }
            foreach (GameObject ll in cyanLamp)
            {
                AnimationManager.PlayAnimation(ll, lampOnCyanAnimation);
            }
            foreach (Collider ll in lightOffColliders)
            {
                ll.enabled = false;
            }
            // The lamp clip length is split into two half waits. The sound and lightmap change
            // land halfway through the lamp animation, and the organ glass appears at its end; a 2
            // s clip gives 1 s and 1 s.
            yield return new WaitForSeconds(
                yellowLamp[0].GetComponent<Animation>()[lampOnYellowAnimation].length / 2);
            lightsAudioSource.pitch = 1;
            lightsAudioSource.Play();
            LightmapSwitch();
            yield return new WaitForSeconds(
                yellowLamp[0].GetComponent<Animation>()[lampOnYellowAnimation].length / 2);
            organGlass.enabled = true;
        }

        IOManager.SaveGame();

        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
        yield return null;
    }

    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Picks the lighting state from the flag, so it must run only after SetState or UnsetState.
    /// </summary>
    private void LightmapSwitch()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_LIGHTS_ON))
        {
            LightmapManager.ApplyLightSettings(SceneLightingState.Light);
        }
        else
        {
            LightmapManager.ApplyLightSettings(SceneLightingState.Dark);
        }
    }
    #endregion
    /// <summary>
    /// Integer codes passed to LightmapManager.ApplyLightSettings to choose the dark or lit
    /// settings.
    /// </summary>
    public static class SceneLightingState
    {
        public static int Dark = 0;
        public static int Light = 1;
    }
}
