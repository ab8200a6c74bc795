/*
 * Steps a dial one notch per call, by +1 or -1 within -8..8, turns it in Update for half a second
 * and then checks whether the new notch switches one of three engine lights. Start draws a hidden
 * target notch for each light: two different positive notches for the first and third light and a
 * negative one for the second. CheckLight acts only once S13_CRYSTALS_3_USED is set. The first of
 * S13_ENGINE_LIGHT_OFF_4, _5 and _6 that is set chooses which light's target is compared with the
 * current notch.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S13-Smokestack/Engine Puzzle/S13EngineIndexBehaviour")]
public class S13EngineIndexBehaviour : MonoBehaviour {

    /// <summary>
    /// Indexed 0..2 by CheckLight, so it needs at least three entries.
    /// </summary>
    public S13EngineLightBehaviour[] lightBehaviour;
    private static float TURN_DURATION = 0.5f;
    private static float TURN_STEP = 40.0f;
    private static float INDEX_MAX = 8.0f;

    private bool turn = false;
    private float turnStartTime = 0.0f;
    private float turnSide = 0.0f;
    private int index = 0;
    private int[] lightToIndex = new int[3];
    #region MONOBEHAVIOUR

    void Start() {

        // Random.Range with int bounds excludes the upper bound, so the positive targets fall in
        // 1..7 and the negative one in -8..-2.
        lightToIndex[0] = Random.Range(1, 8);
        lightToIndex[1] = Random.Range(-8, -1);
        lightToIndex[2] = Random.Range(1, 8);
        while (lightToIndex[0] == lightToIndex[2]) {
            lightToIndex[2] = Random.Range(1, 8); ;
        } 
    }

    #endregion
    public void TurnRight() {
        // A new turn is refused while one is still running, so rapid taps cannot stack steps.
        if (index < INDEX_MAX && !turn) {
            index++;
            turnSide = 1.0f;
            turnStartTime = Time.time;
            turn = true;
        }
    }

    public void TurnLeft() {
        if (index > INDEX_MAX * -1.0f && !turn) {
            index--;
            turnSide = -1.0f;
            turnStartTime = Time.time;
            turn = true;
        }
        Debug.Log(index);
    }

    private void CheckLight () {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_CRYSTALS_3_USED)) {
            if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_4)) {
                // Example: target 3, notch 3 and S13_ENGINE_LIGHT_OFF_1 set calls LightOn on light
                // 0; any other notch calls LightOff when that flag is clear.
                if (lightToIndex[0] == index) {
                    if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_1)) {
                        StartCoroutine(lightBehaviour[0].LightOn());
                    }
                } else {
                    if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_1)) {
                        StartCoroutine(lightBehaviour[0].LightOff());
                    }
                } 
            } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_5)) {
                if (lightToIndex[1] == index) {
                    if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_2)) {
                        StartCoroutine(lightBehaviour[1].LightOn());
                    }
                } else {
                    if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_2)) {
                        StartCoroutine(lightBehaviour[1].LightOff());
                    }
                }

            } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_6)) {
                if (lightToIndex[2] == index) {
                    if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_3)) {
                        StartCoroutine(lightBehaviour[2].LightOn());
                    }
                } else {
                    if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_LIGHT_OFF_3)) {
                        StartCoroutine(lightBehaviour[2].LightOff());
                    }
                }

            }
        }
    }

    void Update() {
        if (turn) {
             // At 40 degrees per second for 0.5 s the dial turns about 20 degrees per notch; the
             // last frame can overshoot slightly.
             transform.Rotate(Vector3.forward * Time.deltaTime * turnSide * TURN_STEP);

            if (Time.time - turnStartTime >= TURN_DURATION) {
                turn = false;
                CheckLight();
            }
        }
    }

 
}
