/*
 * Fades the sky, moon and cloud materials between darker and lighter color sets over a fixed time.
 * FadeToDark and FadeToLight pick the target colors and the duration, and in level 1 the light
 * fade uses the dawn sky and cloud colors. Fade records the current colors and the start time.
 * Update then lerps all three each frame until the elapsed fraction reaches 1. A new fade that
 * starts during another one continues from whatever colors are showing.
 */
using UnityEngine;


public class SkydomRainColor : MonoBehaviour {
    public MeshRenderer sky;
    public MeshRenderer moon;
    public MeshRenderer clouds;

    bool changeColor = false;

    /// <summary>
    /// Durations in seconds: 10 s toward dark and 20 s toward light.
    /// </summary>
    const float FADE_TO_DARK_DURATION = 10.0f;
    const float FADE_TO_LIGHT_DURATION = 20.0f;

    private readonly Color DAWN_SKY_COLOR = new Color(0.5686275f, 0.54509807f, 0.3529412f, 1.0f);
    private readonly Color DAWN_CLOUD_COLOR = new Color(0.9254902f, 0.88235295f, 0.69411767f, 1f);
    private readonly Color DAWN_MOON_COLOR = new Color(0.75686276f, 1f, 0.74509805f, 1f);

    private readonly Color SKY_COLOR_LIGHT = Color.white;
    private readonly Color SKY_COLOR_DARK = new Color(0.5803922f, 0.3529412f, 0.3529412f);
    private readonly Color MOON_COLOR_LIGHT = new Color(1, 1, 0.74509805f);
    private readonly Color MOON_COLOR_DARK = new Color(0.27450982f, 0.2901961f, 0.3372549f);
    private readonly Color CLOUDS_COLOR_LIGHT = Color.white;
    private readonly Color CLOUDS_COLOR_DARK = new Color(0.26666668f, 0.29803923f, 0.32156864f);

    private Color skyStartColor;
    private Color moonStartColor;
    private Color cloudsStartColor;

    private Color skyEndColor;
    private Color moonEndColor;
    private Color cloudsEndColor;

    private float fadeStartTime;
    private float fadeDuration;

    public void FadeToDark()
    {
        Fade(SKY_COLOR_DARK,MOON_COLOR_DARK,CLOUDS_COLOR_DARK,FADE_TO_DARK_DURATION);
    }
    
    public void FadeToLight()
    {
        if (LevelManager.CurrentLevel == LEVEL.LEVEL_1)
        {
            // Level 1 gets the dawn sky and clouds with the light moon; other levels get a white
            // sky and clouds with the dawn moon.
            Fade(DAWN_SKY_COLOR, MOON_COLOR_LIGHT, DAWN_CLOUD_COLOR, FADE_TO_LIGHT_DURATION);
        }
        else
        {
            Fade(SKY_COLOR_LIGHT, DAWN_MOON_COLOR, CLOUDS_COLOR_LIGHT, FADE_TO_LIGHT_DURATION);
        }
    }

    void Fade(Color _skyEndColor, Color _moonEndColor, Color _cloudsEndColor, float duration)
    {
        changeColor = false;

        fadeDuration = duration;
        // .material gives each renderer its own material instance, so other objects sharing the
        // original material keep their colors.
        skyStartColor = sky.material.color;
        moonStartColor = moon.material.color;
        cloudsStartColor = clouds.material.color;
        skyEndColor = _skyEndColor;
        moonEndColor = _moonEndColor;
        cloudsEndColor = _cloudsEndColor;
        fadeStartTime = Time.time;
        changeColor = true;
    }

    void Update()
    {
        if (changeColor)
        {
            // The fraction is elapsed time over duration; 5 s into the 10 s dark fade it is 0.5,
            // halfway between the two colors, and Color.Lerp clamps it so the last frame lands
            // exactly on the end color.
            sky.material.color = Color.Lerp(skyStartColor, skyEndColor, (Time.time - fadeStartTime) / fadeDuration);
            moon.material.color = Color.Lerp(moonStartColor, moonEndColor, (Time.time - fadeStartTime) / fadeDuration);
            clouds.material.color = Color.Lerp(cloudsStartColor, cloudsEndColor, (Time.time - fadeStartTime) / fadeDuration);

            // The end color has already been applied this frame, so stopping here leaves it in
            // place.
            if ((Time.time - fadeStartTime) / fadeDuration >= 1)
            {
                changeColor = false;
            }
        }
    }
}
