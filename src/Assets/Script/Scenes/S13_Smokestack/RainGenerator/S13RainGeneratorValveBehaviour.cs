/*
 * Turns the rain-generator valve. While the engine is stopped it only shows a dialog; otherwise it
 * locks touch, spins the valve for one second with sound, starts background music, raises
 * generateRain and changes scene to the cliff.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13RainGeneratorValveBehaviour")]
public class S13RainGeneratorValveBehaviour : InteractiveObjectBehaviour {
    public AutoRotate valveAutoRotate;
    public WELVEREX_AudioLayer valveAudioLayer;

    /// <summary>
    /// Static, so it keeps its value across the scene change; Start resets it to false whenever
    /// this component starts.
    /// </summary>
    public static bool generateRain = false;

    #region MONOBEHAVIOUR
    void Start()
    {
        generateRain = false;
    }
    #endregion MONOBEHAVIOUR 

    #region BEHAVIOUR_PUBLIC_METHODS
    public override void Behave()
    {      
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_STOPED))
        {
            Engine.GetDialogBallon().Pop("D13_VALVE_NOT_WORKING");
        }
        else
        {
            Engine.SetTouchEnabled(false);
            StartCoroutine(RotateValve());
        }
    }
    #endregion BEHAVIOUR_PUBLIC_METHODS

    private IEnumerator RotateValve()
    {
        Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[0]);

        valveAudioLayer.Play(1.0f, false);
        valveAutoRotate.speed = 30.0f;
        valveAutoRotate.StartRotating();

        yield return new WaitForSeconds(1.0f);

        WELVEREX_MusicManager.PlayBackgroundMusic();

        generateRain = true;
        Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, false);
    }

}
