/*
 * Shows an engine gauge at four levels by sliding its material's texture offset along x, and
 * speaks the current level when touched. Start snaps the gauge to a level chosen from story flags.
 * The ChangeMeterTo methods record the new level at once and hand the offset to Update, which
 * eases it there over two seconds. Behave reads only meterStatus, so during an eased change it
 * already reports the target level.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S13-Smokestack/Engine Puzzle/S13EngineMeterBehaviour")]
public class S13EngineMeterBehaviour : InteractiveObjectBehaviour
{
    private enum METER_STATUS
    {
        EMPTY,
        QUARTER,
        HALF,
        FULL
    }

    #region METER_TEXTURE_CONSTANTS
    /// <summary>
    /// Horizontal texture offsets for each level, from -0.45 for empty up to 0 for full.
    /// </summary>
    private const float METER_EMPTY_TEXTURE_OFFSET  = -0.45f;
    private const float METER_QUARTER_TEXTURE_OFFSET = -0.35f;
    private const float METER_HALF_TEXTURE_OFFSET    = -0.15f;
    private const float METER_FULL_TEXTURE_OFFSET   = 0.00f;
    #endregion

    /// <summary>
    /// Assigned in Start; SetMeterStatus and ChangeMeter both read it, so neither may run before
    /// Start.
    /// </summary>
    private MeshRenderer meterMeshRenderer;
    private bool meterChange = false;
    private float meterStartOffset = 0.0f;
    private float meterEndOffset = 0.0f;
    private float meterTimer = 0.0f;
    private float meterDuration = 0.0f;
    private float meterOffsetX = 0.0f;
    private METER_STATUS meterStatus = METER_STATUS.FULL;
 
    #region MONOBEHAVIOUR
    void Start()
    {
        meterMeshRenderer = GetComponent<MeshRenderer>();

        // Precedence: S12_CONVERSATION_BIRDY decides first; without it, coffee done gives half,
        // trust taken gives quarter and anything else gives full.
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_CONVERSATION_BIRDY)) {
            if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_STOPED)) {
                // Starts empty and lets each later crystal flag overwrite the level, so the
                // highest crystal flag set wins; e.g. crystals 1 and 2 used but not 3 ends at
                // half.
                SetMeterStatus(METER_STATUS.EMPTY);
                if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_CRYSTALS_1_USED)) {
                    SetMeterStatus(METER_STATUS.QUARTER);
                }

                if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_CRYSTALS_2_USED)) {
                    SetMeterStatus(METER_STATUS.HALF);
                }

                if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_CRYSTALS_3_USED)) {
                    SetMeterStatus(METER_STATUS.FULL);
                }


            } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_ENGINE_TO_BE_STOPED))  {
                SetMeterStatus(METER_STATUS.EMPTY);
            } else {
                SetMeterStatus(METER_STATUS.FULL);
            }
            
        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_COFFEE_DONE)) {
            SetMeterStatus(METER_STATUS.HALF);
        } else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_SCORE_TRUST_TAKEN)) {
            SetMeterStatus(METER_STATUS.QUARTER);
        } else {
            SetMeterStatus(METER_STATUS.FULL);
        }  
        
    }

    /// <summary>
    /// Snaps without animation; Start is its only caller, so no eased change is running yet.
    /// </summary>
    private void SetMeterStatus(METER_STATUS _meterStatus) {
        switch (_meterStatus) {
            case METER_STATUS.EMPTY:
                meterStatus = _meterStatus;
                meterMeshRenderer.material.mainTextureOffset = new Vector2(METER_EMPTY_TEXTURE_OFFSET, 0.0f);
                break;
            case METER_STATUS.QUARTER:
                meterStatus = _meterStatus;
                meterMeshRenderer.material.mainTextureOffset = new Vector2(METER_QUARTER_TEXTURE_OFFSET, 0.0f);
                break;
            case METER_STATUS.HALF:
                meterStatus = _meterStatus;
                meterMeshRenderer.material.mainTextureOffset = new Vector2(METER_HALF_TEXTURE_OFFSET, 0.0f);
                break;
             case METER_STATUS.FULL:
                meterStatus = _meterStatus;
                meterMeshRenderer.material.mainTextureOffset = new Vector2(METER_FULL_TEXTURE_OFFSET, 0.0f);
                break;
        }
    }

    #endregion

    #region PUBLIC_BEHAVIOUR_METHODS
    public override void Behave()
    {
        switch (meterStatus)
        {
            case METER_STATUS.EMPTY:
                Engine.GetDialogBallon().Pop("S15_ENGINE_METER_EMPTY");
                break;
            case METER_STATUS.QUARTER:
                Engine.GetDialogBallon().Pop("S15_ENGINE_METER_QUARTER");
                break;
            case METER_STATUS.HALF:
                Engine.GetDialogBallon().Pop("S15_ENGINE_METER_HALF");
                break;
            case METER_STATUS.FULL:
                Engine.GetDialogBallon().Pop("S15_ENGINE_METER_FULL");
                break;
        }
    }

    public void ChangeMeterToQuarter() {
        meterStatus = METER_STATUS.QUARTER;
        ChangeMeter(METER_QUARTER_TEXTURE_OFFSET);
    }

    public void ChangeMeterToHalf() {
        meterStatus = METER_STATUS.HALF; 
        ChangeMeter(METER_HALF_TEXTURE_OFFSET);
    }

    public void ChangeMeterToFull() {
        meterStatus = METER_STATUS.FULL;
        ChangeMeter(METER_FULL_TEXTURE_OFFSET);
    }

    private void ChangeMeter(float newOffestValue) {
        // Taking the start from the offset currently shown lets a new change begin part way
        // through a running one without a jump.
        meterChange = false;
        meterStartOffset = meterMeshRenderer.material.mainTextureOffset.x;
        meterEndOffset = newOffestValue;
        meterDuration = 2.0f;
        meterTimer = 0.0f;
        meterChange = true;
    }
    #endregion


    void Update() {
        if (meterChange) {

            meterTimer += Time.deltaTime;
            // Mathf.SmoothStep clamps t to 0..1, so the last frame lands exactly on the target;
            // e.g. easing -0.45 to -0.35, after one second of two the offset is -0.40.
            meterOffsetX = Mathf.SmoothStep(meterStartOffset, meterEndOffset, meterTimer / meterDuration);

            if (meterTimer >= meterDuration) {
                meterChange = false;
            }

            // Written after the stop check so the final clamped value is still applied.
            meterMeshRenderer.material.mainTextureOffset = new Vector2(meterOffsetX, 0.0f);
        }
    }
}
