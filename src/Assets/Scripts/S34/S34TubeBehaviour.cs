/*
 * Rotatable tube on the horn with five positions, 0 to 4. Each tap steps the index one position,
 * bouncing direction at the ends, and Update turns two bones over rotateDuration seconds in that
 * direction. GetTubeState reports -1 while a turn runs, and the horn bung reads it to pick its
 * note. The tube is shown only when the tube-added flag is set at Start or AddTubeAnimate runs.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S34-Desert Horn/S34TubeBehaviour")]
public class S34TubeBehaviour : InteractiveObjectBehaviour
{
    public SkinnedMeshRenderer tubeSkinnedMeshRenderer;
    public Collider tubeCollider;
    public GameObject tubeBaseAnimationObject;
    public AnimationClip tubeAddAnimationClip;
    public Transform rotateBone_1;
    public Transform rotateBone_2;

    public float rotateDuration = 1f;
    private float timer;
    private bool rotateTube;
    private int tubeLocationIndex = 2;  //0 - 4
    private int tubeLocationSign = -1;  //-1 or 1

    private void Start()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S34_TUBE_ADDED))
        {
            ShowTube();
        }
        else
        {
            HideTube();
        }
    }

    public override void Behave()
    {
        if (!rotateTube)
        {
            MoveTube();
        }
    }

    private void MoveTube()
    {
        // The sign flips before stepping when the next index would leave 0–4. From 2 with sign -1,
        // taps give 1, 0, then flip to 1, 2, 3, 4, then flip to 3.
        if (tubeLocationIndex + tubeLocationSign < 0 || tubeLocationIndex + tubeLocationSign == 5)
        {
            tubeLocationSign *= -1;
        }
        tubeLocationIndex += tubeLocationSign;
        timer = 0;
        rotateTube = true;
    }

    private void Update()
    {
        if (rotateTube)
        {
            timer += Time.deltaTime;
            if (timer < rotateDuration * 0.8f)
            {

                // Bone 2 turns about 10° over the first 80% of the duration and bone 1 about 35°
                // over the whole duration, both signed by direction. The totals are approximate
                // because each frame adds an amount scaled by deltaTime.
                rotateBone_2.Rotate(Vector3.up, (10f / (rotateDuration * 0.8f)) * Time.deltaTime * tubeLocationSign);
            }
            rotateBone_1.Rotate(Vector3.up, (35f / rotateDuration) * Time.deltaTime * tubeLocationSign);
            if (timer > rotateDuration)
            {
                rotateTube = false;
            }
        }
    }


    public int GetTubeState()
    {
        if (rotateTube)
        {
            return -1;
        }
        return tubeLocationIndex;    //0 - 4 . -1 is rotating
    }

    public float AddTubeAnimate()
    {
        AnimationManager.PlayAnimation(tubeBaseAnimationObject, tubeAddAnimationClip.name);
        tubeSkinnedMeshRenderer.enabled = true;
        tubeCollider.enabled = true;

        return tubeAddAnimationClip.length;
    }

    private void ShowTube()
    {
        tubeSkinnedMeshRenderer.enabled = true;
        tubeCollider.enabled = true;
    }

    private void HideTube()
    {
        tubeSkinnedMeshRenderer.enabled = false;
        tubeCollider.enabled = false;
    }
}
