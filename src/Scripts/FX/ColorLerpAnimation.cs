using UnityEngine;

/// <summary>
/// Fades the colour of the renderer's material over a duration.
/// ColorLerp(duration) plays the fade set in the inspector, from beginColor to endColor.
/// </summary>
public class ColorLerpAnimation : MonoBehaviour
{
    public Color beginColor = Color.white;
    public Color endColor = Color.white;

    private Renderer thisRenderer;
    private Color fromColor;
    private Color targetColor;
    private float timer;
    private float duration;
    private bool fade;

    private void Awake()
    {
        thisRenderer = GetComponent<Renderer>();
    }

    public void ColorLerp(Color color, float _duration)
    {
        StartFade(thisRenderer.material.color, color, _duration);
    }

    public void ColorLerp(float _duration)
    {
        StartFade(beginColor, endColor, _duration);
    }

    public void SetColor(Color color)
    {
        fade = false;
        thisRenderer.material.color = color;
    }

    private void StartFade(Color from, Color to, float _duration)
    {
        fromColor = from;
        targetColor = to;
        duration = _duration;
        timer = 0;

        thisRenderer.material.color = from;
        thisRenderer.enabled = true;
        fade = true;
    }

    private void Update()
    {
        if (fade)
        {
            timer += Time.deltaTime;
            thisRenderer.material.color = Color.Lerp(fromColor, targetColor, timer / duration);

            if (timer >= duration)
            {
                fade = false;
            }
        }
    }
}
