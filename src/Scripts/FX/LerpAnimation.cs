using UnityEngine;

/// <summary>
/// Eases a value from one number to another over a duration; the caller reads currentValue while isAnimate.
/// isAnimate stays set for the frame that reaches the target, so a reader sees the final value.
/// </summary>
public class LerpAnimation : MonoBehaviour
{
    public float currentValue { get; private set; }

    public bool isAnimate { get; private set; }

    private float beginValue;
    private float targetValue;
    private float timer;
    private float duration;

    public void SmoothStep(float from, float to, float _duration)
    {
        beginValue = from;
        targetValue = to;
        duration = _duration;
        timer = 0;

        currentValue = from;
        isAnimate = true;
    }

    // From the current value.
    public void SmoothStep(float to, float _duration)
    {
        SmoothStep(currentValue, to, _duration);
    }

    private void Update()
    {
        if (isAnimate)
        {
            if (timer >= duration)
            {
                currentValue = targetValue;
                isAnimate = false;
                return;
            }

            timer += Time.deltaTime;
            currentValue = Mathf.SmoothStep(beginValue, targetValue, timer / duration);
        }
    }
}
