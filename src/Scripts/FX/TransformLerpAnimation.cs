using UnityEngine;

/// <summary>
/// Moves (POSITION) or scales (SCALE) a transform over a duration.
/// A location given as a Transform also brings its rotation when moving.
/// </summary>
public class TransformLerpAnimation : MonoBehaviour
{
    public enum TRANSFORM_TYPE
    {
        POSITION = 0,
        SCALE = 1
    }

    public TRANSFORM_TYPE tranformType = TRANSFORM_TYPE.POSITION;

    public Transform _transform;

    public bool smooth;

    // Goes to the target and back to the start within the duration.
    public bool pingPong;

    public bool isAnimate { get; private set; }

    private Vector3 beginVector;
    private Vector3 targetVector;
    private Quaternion beginRotation;
    private Quaternion targetRotation;
    private bool rotate;
    private float timer;
    private float duration;

    private void Awake()
    {
        if (_transform == null)
        {
            _transform = transform;
        }
    }

    public void Lerp(Transform target, float _duration)
    {
        if (tranformType == TRANSFORM_TYPE.POSITION)
        {
            StartLerp(_transform.position, target.position, _duration);

            beginRotation = _transform.rotation;
            targetRotation = target.rotation;
            rotate = true;
        }
        else
        {
            StartLerp(_transform.localScale, target.localScale, _duration);
        }
    }

    public void Lerp(Transform from, Transform to, float _duration)
    {
        Locate(from);
        Lerp(to, _duration);
    }

    public void Lerp(Vector3 from, Vector3 to, float _duration)
    {
        StartLerp(from, to, _duration);
    }

    public void Lerp(Vector3 to, float _duration, Transform target)
    {
        _transform = target;
        StartLerp(GetCurrentVector(), to, _duration);
    }

    public void Lerp(Transform from, Vector3 to, float _duration, Transform target)
    {
        _transform = target;
        StartLerp(tranformType == TRANSFORM_TYPE.POSITION ? from.position : from.localScale, to, _duration);
    }

    public void Locate(Transform location)
    {
        isAnimate = false;

        if (tranformType == TRANSFORM_TYPE.POSITION)
        {
            _transform.position = location.position;
            _transform.rotation = location.rotation;
        }
        else
        {
            _transform.localScale = location.localScale;
        }
    }

    private void StartLerp(Vector3 from, Vector3 to, float _duration)
    {
        beginVector = from;
        targetVector = to;
        rotate = false;
        duration = _duration;
        timer = 0;

        SetCurrent(0f);
        isAnimate = true;
    }

    private Vector3 GetCurrentVector()
    {
        if (tranformType == TRANSFORM_TYPE.POSITION)
        {
            return _transform.position;
        }
        return _transform.localScale;
    }

    private void SetCurrent(float t)
    {
        if (tranformType == TRANSFORM_TYPE.POSITION)
        {
            _transform.position = Vector3.Lerp(beginVector, targetVector, t);

            if (rotate)
            {
                _transform.rotation = Quaternion.Slerp(beginRotation, targetRotation, t);
            }
        }
        else
        {
            _transform.localScale = Vector3.Lerp(beginVector, targetVector, t);
        }
    }

    private void Update()
    {
        if (isAnimate)
        {
            timer += Time.deltaTime;

            if (timer >= duration)
            {
                isAnimate = false;
                SetCurrent(pingPong ? 0f : 1f);
                return;
            }

            float t = timer / duration;

            if (pingPong)
            {
                t = Mathf.PingPong(t * 2f, 1f);
            }

            if (smooth)
            {
                t = Mathf.SmoothStep(0f, 1f, t);
            }

            SetCurrent(t);
        }
    }
}
