/*
 * Scales game time between normal speed and a configured maximum while fast-forward input is held,
 * gated by an enabled/disabled state. Input reaches fastForward either from InputManager or
 * through the static FastForward, which stores the analog amount and moves the state machine. Each
 * frame, Update turns that amount and a per-state multiplier into Time.timeScale, then drives
 * three audio mixer parameters from the result. The static methods act on the single registered
 * instance and do nothing when none exists.
 */
using UnityEngine;
using Brisatec.Inputs;
public class FastForwardManager : MonoBehaviour
{
    #region Property
    [SerializeField]
    bool m_UseInputManager;

    /// <summary>
    /// Multiplies the fast-forward scale every frame, so with fast-forward idle Time.timeScale
    /// equals this value.
    /// </summary>
    public static float customTimeScale = 1f;
    #endregion

    #region Variables
    /// <summary>
    /// Remembers whether the last Enabled/Disabled state was Enabled, so leaving Deactivated can
    /// return to it.
    /// </summary>
    bool isEnabled = false;

    float fastForwardMultiplier = 0f;
    /// <summary>
    /// Is 1 only after entering Activated, so the product in setTimeScale is zero in every other
    /// state.
    /// </summary>
    float fastForwardStateMultiplier = 0f;

    float currentFastForwardTimeScale = 1f;
    #endregion

    #region Singleton
    static FastForwardManager instance;
    #endregion

    #region Events
    public static System.Action<FastForwardState> onFastForwardChange;
    #endregion

    FastForwardState fastForwardState = FastForwardState.Disabled;
    public enum FastForwardState
    {
        Enabled,
        Disabled,
        Activated,
        Deactivated
    }

    void Awake()
    {
        // A duplicate destroys only this component and returns before subscribing to input.
        if (instance != null)
        {
            Debug.LogWarning("You cannot have more than one FastForwardManager");
            Destroy(this);
            return;
        }

        instance = this;

        if (m_UseInputManager)
        {
            InputManager.OnFastForward += this.fastForward;
        }
    }

    void OnDestroy()
    {
        InputManager.OnFastForward -= this.fastForward;
    }

    void Update()
    {
        setTimeScale();
        SetFastForwardAudio();
    }

    void setTimeScale()
    {
        // Mathf.Lerp clamps its factor to 0..1; with a max of 4, input 0.5 and Activated, the
        // scale is 1 + 3 × 0.5 = 2.5.
        currentFastForwardTimeScale = Mathf.Lerp(1f, Engine.Settings.MaxFastForwardTimeScale, fastForwardMultiplier * fastForwardStateMultiplier);
        Time.timeScale = customTimeScale * currentFastForwardTimeScale;
    }

    void SetFastForwardAudio()
    {
        Engine.Settings.AudioSettings.Mixer.SetFloat("FastForwardPitch", Time.timeScale);
        // InverseLerp maps the final time scale onto 0..1 between 1 and the max, so a
        // customTimeScale below 1 gives 0.
        Engine.Settings.AudioSettings.Mixer.SetFloat("FastForwardVolume", Mathf.Lerp(0, Engine.Settings.AudioSettings.minFastForwardVoume, Mathf.InverseLerp(1f, Engine.Settings.MaxFastForwardTimeScale, Time.timeScale)));
        // With time scale 2.5 and max 4, the factor is 0.5 and the volume is -40.
        Engine.Settings.AudioSettings.Mixer.SetFloat("FastForwardSoundVolume", Mathf.Lerp(-80, 0, Mathf.InverseLerp(1f, Engine.Settings.MaxFastForwardTimeScale, Time.timeScale)));
    }

    void fastForward(float value)
    {
        fastForwardMultiplier = value;

        // Values at or below 0.1 count as released, but the raw value is still stored above.
        if (value > 0.1f)
        {
            changeState(FastForwardState.Activated);
        }
        else
        {
            changeState(FastForwardState.Deactivated);
            
        }        
    }

    #region private methods
    void changeState(FastForwardState state)
    {
        if (state == this.fastForwardState)
			return;
		
		FastForwardManager.FastForwardState originState = fastForwardState;
		
        // From Enabled, Activated or Deactivated any new state is accepted; from Disabled only
        // Enabled is.
        switch (fastForwardState)
        {
            case FastForwardState.Enabled:
            case FastForwardState.Activated:
            case FastForwardState.Deactivated:
				originState = state;
				break;
            case FastForwardState.Disabled:
                if (state == FastForwardState.Enabled)
                {
                    originState = state;
                }
                break;
        }

        //if originState did not change. do not call onStateEnd or onStateStart. do not change state
        if(this.fastForwardState == originState)
            return;

        this.fastForwardState = originState;


        if (onFastForwardChange != null)
        {
            // Listeners receive the requested state, which equals the new state once accepted.
            onFastForwardChange(state);
        }
        this.onStateEnter(fastForwardState);
    }

    void onStateEnter(FastForwardState state)
    {        
        switch (state)
        {
            case FastForwardState.Activated:
                fastForwardStateMultiplier = 1f;
                break;
            case FastForwardState.Deactivated:
                fastForwardStateMultiplier = 0f;
                // Re-enters changeState, so listeners hear Deactivated and then Enabled or
                // Disabled.
                changeState(isEnabled ? FastForwardState.Enabled : FastForwardState.Disabled);
                break;
            case FastForwardState.Disabled:
                fastForwardStateMultiplier = 0f;
                isEnabled = false;
                break;
            case FastForwardState.Enabled:
                isEnabled = true;
                break;
        }
    }
    #endregion

    #region Public methods
    public static void FastForward(float value)
    {
        if (instance == null)
            return;
        // The InputManager path skips this check, but changeState still refuses Activated from
        // Disabled.
        if (instance.fastForwardState == FastForwardState.Disabled) // if Disabled. Do NOT fast forward!
            return;
        instance.fastForward(value);
    }

    /// <summary>
    /// allow fast forward to be used
    /// </summary>
    public static void EnableFastForward()
    {
        if (instance == null)
            return;
        if (instance.fastForwardState == FastForwardState.Enabled)
            return;
        instance.changeState(FastForwardState.Enabled);
    }

    /// <summary>
    /// do not allow for fastforward to be used
    /// </summary>
    public static void DisableFastForward()
    {
        if (instance == null)
            return;
        if (instance.fastForwardState == FastForwardState.Disabled)
            return;
        instance.changeState(FastForwardState.Disabled);
    }
    #endregion

    #region to be deleted
    public static void BeginFastForward()
    {
        if (instance == null)
            return;
        // Unlike EnableFastForward there is no early return, but changeState ignores a repeat of
        // the current state.
        instance.changeState(FastForwardState.Enabled);
    }

    public static void EndFastForward()
    {
        if (instance == null)
            return;
        instance.changeState(FastForwardState.Disabled);
    }
    #endregion
}
