/*
 * Fades the alpha of one renderer's color over time, or shows or hides it at once, switching the
 * renderer and an optional collider to match. The color source is chosen in a fixed order: mesh
 * renderer, then line renderer, then sprite renderer, then text mesh. Material colors are read
 * through shaderColorName from either the shared or the per-instance material. FadeToAlpha records
 * the starting alpha and the duration and enables the renderer. Update then eases alpha with
 * SmoothStep and, when time runs out, restores full visibility, hides the object if alpha is near
 * zero, or enables the collider.
 */
using UnityEngine;

public class FadeMeshFX : MonoBehaviour
{

    public MeshRenderer thisMeshRenderer;
    public LineRenderer thisLineRenderer;
    public SpriteRenderer thisSpriteRenderer;
    public TextMesh thisTextMesh;

    public Collider thisCollider;

    /// <summary>
    /// When true, fades change the shared material and so every renderer that uses it; when false,
    /// .material gives this renderer its own instance.
    /// </summary>
    public bool sharedMaterial;

    /// <summary>
    /// Captured when a fade or an instant show or hide starts; Update keeps its RGB and varies only
    /// the alpha.
    /// </summary>
    public Color currentColor;

    public string shaderColorName = "_Color";

    private float beginAlphaColor;
    private float targetAlphaColor;
    private float alphaColor;
    private float timer;
    private float duration;
    private bool fade;

    /// <summary>
    /// Records whether the running fade came from FadeIn or FadeOut so Update can finish it
    /// accordingly; GENERIC means FadeToAlpha was called directly.
    /// </summary>
    private FADE_TYPE fadeType = FADE_TYPE.GENERIC;

    /// <summary>
    /// Returns the duration so a caller can wait for exactly that long.
    /// </summary>
    public float FadeOut(float _duration)
    {
        fadeType = FADE_TYPE.OUT;
        return FadeToAlpha(_duration, 0f);
    }

    public float FadeIn(float _duration = 1f)
    {
        fadeType = FADE_TYPE.IN;
        return FadeToAlpha(_duration, 1f);
    }

    public float FadeToAlpha(float _duration, float targetAlpha)
    {
        fade = false;

        timer = 0;

        currentColor = GetCurrentColor();
        beginAlphaColor = currentColor.a;
        targetAlphaColor = targetAlpha;

        // The renderer is enabled even for a fade-out, so an object hidden by HideInstantly
        // becomes visible while it fades.
        EnabledRenderer(true);

        duration = _duration;
        fade = true;
        return _duration;
    }

    public void HideInstantly()
    {
        fade = false;

        EnabledRenderer(false);

        currentColor = GetCurrentColor();
        SetCurrentColor(new Color(currentColor.r, currentColor.g, currentColor.b, 0f));
        if (thisCollider != null)
            thisCollider.enabled = false;
    }

    public void ShowInstantly()
    {
        ShowInstantly(1f);
    }

    public void ShowInstantly(float targetAlpha)
    {
        fade = false;

        currentColor = GetCurrentColor();
        SetCurrentColor(new Color(currentColor.r, currentColor.g, currentColor.b, targetAlpha));

        EnabledRenderer(true);
        if (thisCollider != null)
            thisCollider.enabled = true;
    }

    private void EnabledRenderer(bool enabled)
    {
        // Only the first assigned of the mesh, line and sprite renderer is switched, and the text
        // mesh's renderer is also switched unless a mesh or line renderer returned first.
        if (thisMeshRenderer != null)
        {
            thisMeshRenderer.enabled = enabled;
            return;
        }
        else if (thisLineRenderer != null)
        {
            thisLineRenderer.enabled = enabled;
            return;
        }
        else if (thisSpriteRenderer != null)
        {
            thisSpriteRenderer.enabled = enabled;
        }

        if (thisTextMesh != null)
        {
            thisTextMesh.GetComponent<MeshRenderer>().enabled = enabled;
        }
    }

    private Color GetCurrentColor()
    {
        if (thisMeshRenderer != null)
        {
            if (sharedMaterial)
            {
                return thisMeshRenderer.sharedMaterial.GetColor(shaderColorName);
            }
            else
            {
                return thisMeshRenderer.material.GetColor(shaderColorName);
            }
        }
        else if (thisLineRenderer != null)
        {
            if (sharedMaterial)
            {
                return thisLineRenderer.sharedMaterial.GetColor(shaderColorName);
            }
            else
            {
                return thisLineRenderer.material.GetColor(shaderColorName);
            }
        }
        else if (thisSpriteRenderer != null)
        {
            return thisSpriteRenderer.color;
        }
        else if (thisTextMesh != null)
        {
            return thisTextMesh.color;
        }
        else
        {
            // With nothing assigned, opaque white is returned, so a fade then starts from alpha 1.
            return Color.white;
        }
    }

    private void SetCurrentColor(Color color)
    {

        // Uses the same order as GetCurrentColor: a mesh or line renderer is the only target,
        // while a sprite renderer lets the text mesh take the color too.
        if (thisMeshRenderer != null)
        {
            if (sharedMaterial)
            {
                thisMeshRenderer.sharedMaterial.SetColor(shaderColorName, color);
            }
            else
            {
                thisMeshRenderer.material.SetColor(shaderColorName, color);
            }
            return;
        }
        else if (thisLineRenderer != null)
        {
            if (sharedMaterial)
            {
                thisLineRenderer.sharedMaterial.SetColor(shaderColorName, color);
            }
            else
            {
                thisLineRenderer.material.SetColor(shaderColorName, color);
            }
            return;
        }
        else if (thisSpriteRenderer != null)
        {
            thisSpriteRenderer.color = color;
        }

        if (thisTextMesh != null)
            thisTextMesh.color = color;
    }

    private void Update()
    {
        if (fade)
        {
            timer += Time.deltaTime;
            // SmoothStep clamps t and eases in and out; fading from 0 to 1 over 2 s gives alpha
            // 0.15625 at 0.5 s and 0.5 at 1 s.
            alphaColor = Mathf.SmoothStep(beginAlphaColor, targetAlphaColor, timer / duration);
            SetCurrentColor(new Color(currentColor.r, currentColor.g, currentColor.b, alphaColor));

            if (timer >= duration)
            {
                fade = false;

                // FadeIn finishes through ShowInstantly, which sets alpha to 1 and enables the
                // renderer and collider; FadeOut forces alphaColor to 0 so the hide below always
                // runs.
                switch (fadeType)
                {
                    case FADE_TYPE.IN:
                        ShowInstantly();
                        fadeType = FADE_TYPE.GENERIC;
                        break;
                    case FADE_TYPE.OUT:
                        alphaColor = 0f;
                        fadeType = FADE_TYPE.GENERIC;
                        break;
                }

                // Any fade that ends below 0.001 alpha, including FadeToAlpha with target 0, hides
                // the renderer and disables the collider; otherwise the collider is enabled.
                if (alphaColor < 0.001f)
                {
                    HideInstantly();
                    return;
                }

                if (thisCollider != null)
                    thisCollider.enabled = true;
            }
        }
    }

    private enum FADE_TYPE
    {
        IN = 0,
        OUT = 1,
        GENERIC = 2
    }
}
