/*
 * Moves the rain-generator lever between three positions stored as index flags, with the middle
 * one as the default, and runs the matching exterior pipe cinematic. Start makes sure one index
 * flag is set and poses the lever. Behave locks touch and runs MoveIndex, which updates the flags,
 * waits half the lever clip, waits for the cinematic, saves and unlocks touch.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/S13RainGeneratorLeverBehaviour")]
public class S13RainGeneratorLeverBehaviour : InteractiveObjectBehaviour {

    public AnimationClip leverAnimationClip_1;
    public AnimationClip leverAnimationClip_2;
    public AudioSource leverAudioSource;

    private S13RainGeneratorExtBehaviour rainGeneratorExtBehaviour;
    private readonly string RAIN_GENERATOR_EXT_OBJECT_NAME = "SMOKESTACK_EXT_SCENE";
    
    public static int prevIndex = -1;

    private bool behaveIsDone = true;

    #region MONOBEHAVIOUR METHODS
    void Start() {
        // With no index flag saved, the lever starts at position 2.
        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1) &&
            !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2) &&
            !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3)) {

            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2);
        }
            
        LocateIndex();
    }

    private void LocateIndex() {
        // Position 2 keeps the lever's default pose; only 1 and 3 are posed at a clip end frame.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1)) {
            AnimationManager.SetAnimationToEndFrame(gameObject, leverAnimationClip_1.name);
        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2)) {
        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3)) {
            AnimationManager.SetAnimationToEndFrame(gameObject, leverAnimationClip_2.name);
        }
    }
    #endregion MONOBEHAVIOUR METHODS

    #region PUBLIC_BEHAVIOUR_METHODS
    public override void Behave() {
        if (behaveIsDone) {
            // Touch stays off and the guard stays closed until MoveIndex finishes, so one lever
            // move runs at a time.
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(MoveIndex());
        }
      
    }
    #endregion PUBLIC_BEHAVIOUR_METHODS

    #region PRIVATE_BEHAVIOUR_METHODS
    /// <summary>
    /// Each branch of MoveIndex clears all three before setting the new one, so only one index flag
    /// is set afterwards.
    /// </summary>
    private void UnsetAllFlags() {
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3);
    }

    private IEnumerator MoveIndex() {

        // Found by name on first use and then cached, so that object must exist in the scene with
        // this component.
        if (rainGeneratorExtBehaviour == null) {
            rainGeneratorExtBehaviour = GameObject.Find(RAIN_GENERATOR_EXT_OBJECT_NAME).GetComponent<S13RainGeneratorExtBehaviour>();
        }

        Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[0]);

        leverAudioSource.pitch = Random.Range(0.95f, 1.05f);
        leverAudioSource.Play();

        // From 2 the lever moves to the side it did not come from: PREV_INDEX_1 is set when
        // leaving 1 and cleared when leaving 3. From the default: 2→1, 1→2 (sets it), 2→3, 3→2
        // (clears it), then 2→1 again.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1)) {

            UnsetAllFlags();
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_PREV_INDEX_1);
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2);

            AnimationManager.PlayAnimation(gameObject, leverAnimationClip_1.name, true);
            // Only half the lever clip is waited before the cinematic starts, so the rest of the
            // lever motion overlaps the fade-in.
            yield return new WaitForSeconds(leverAnimationClip_1.length / 2.0f);
            yield return StartCoroutine(rainGeneratorExtBehaviour.MovePipeCinematic(2));
        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2)) {

            if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_PREV_INDEX_1)) {
                UnsetAllFlags();
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3);

                AnimationManager.PlayAnimation(gameObject, leverAnimationClip_2.name);
                yield return new WaitForSeconds(leverAnimationClip_2.length / 2.0f);
                yield return StartCoroutine(rainGeneratorExtBehaviour.MovePipeCinematic(3));
            } else {
                UnsetAllFlags();
                Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_1);

                AnimationManager.PlayAnimation(gameObject, leverAnimationClip_1.name);
                yield return new WaitForSeconds(leverAnimationClip_1.length / 2.0f);

                yield return StartCoroutine(rainGeneratorExtBehaviour.MovePipeCinematic(1));
            }

        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_3)) {
            UnsetAllFlags();
            Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_PREV_INDEX_1);
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_RAIN_GENERATOR_INDEX_2);

            AnimationManager.PlayAnimation(gameObject, leverAnimationClip_2.name, true);
            yield return new WaitForSeconds(leverAnimationClip_2.length / 2.0f);
            yield return StartCoroutine(rainGeneratorExtBehaviour.MovePipeCinematic(4));
        }
  
         // The flags changed before the animations; saving after the cinematic stores the new
         // position.
         IOManager.SaveGame();
        Engine.GetCameraManager().CinematicMaskClose();
        Engine.SetTouchEnabled(true);
        behaveIsDone = true;
    }
    #endregion PRIVATE_BEHAVIOUR_METHODS
}
