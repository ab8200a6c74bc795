/*
 * Prepares the forest scene on entry: Behave sets the ambient light and light probes, activates
 * the player camera and starts SceneIntro. SceneIntro tests two caterpillar flags to pick either
 * the cell cinematic without music or the usual cinematic with music. It walks the player along
 * the cave path, and once the cinematic's total duration has passed it closes the mask and enables
 * touch.
 */
using UnityEngine;

public class ForestInit : InteractiveObjectBehaviour
{
    public Color ambientLightColor;

    public CinematicCameraController cccInit;
    public CinematicCameraController cccInitCell;

    public CharacterMotionController pathFromCave;

    public LightProbes lightProbesForOptimization;

    public WELVEREX_AudioLayer musicLayer;

    public override void Behave()
    {
        RenderSettings.ambientLight = this.ambientLightColor;
        // Old-generation devices use the assigned probe set, and all others clear the probes to
        // null.
        if (Engine.GetDeviceGeneration() == DEVICE_GENERATION.OLD)
        {
            LightmapSettings.lightProbes = this.lightProbesForOptimization;
        }
        else
        {
            LightmapSettings.lightProbes = null;
        }
        
        Engine.SetActiveCamera(Engine.GetPlayerCamera());
        StartCoroutine(SceneIntro());
    }

    System.Collections.IEnumerator SceneIntro()
    {
        // The empty branch leaves music off only when the cell flag is set and the transition flag
        // is not, which is the same test that picks cccInitCell below.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_CELL) &&
           !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE))
        {
        }
        else
        {
            musicLayer.Play(0.3f, 1, true);
        }

        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCharacterMotor().Move(pathFromCave);

        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_CELL) &&
           !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_TRANSITION_DONE))
        {
            Engine.GetCameraManager().StartCinematicCameraAnimation(cccInitCell);
        }
        else
        {
            Engine.GetCameraManager().StartCinematicCameraAnimation(cccInit);
        }

        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

        Engine.GetCameraManager().CinematicMaskClose();
        Engine.SetTouchEnabled(true);
    }
}
