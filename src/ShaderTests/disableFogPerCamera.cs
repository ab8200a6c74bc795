/*
 * Overrides the global fog only while the camera it sits on renders. OnPreRender saves the fog
 * settings and then either turns fog off or applies this component's color, mode and density.
 * OnPostRender restores the saved values, so cameras that render afterwards see the scene's own
 * fog.
 */
using UnityEngine;

public class DisableFogPerCamera : MonoBehaviour
{
    public bool disableFog = true;
    public Color fogColor;
    public FogMode fogMode;
    public float fogDensity;

    /// <summary>
    /// Filled on every OnPreRender, and OnPostRender depends on that call having run first in the
    /// same frame.
    /// </summary>
    private bool revertFogState;
    private Color revertFogColor;
    private FogMode revertFogMode;
    private float revertDensity;

    void OnPreRender()
    {
        revertFogState = RenderSettings.fog;
        revertFogColor = RenderSettings.fogColor;
        revertFogMode = RenderSettings.fogMode;
        revertDensity = RenderSettings.fogDensity;

        RenderSettings.fog = !disableFog;
        if ( !disableFog )
        {
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogMode = fogMode;
            RenderSettings.fogDensity = fogDensity;
            RenderSettings.fog = true;
        }
    }

    void OnPostRender()
    {
        RenderSettings.fogColor = revertFogColor;
        RenderSettings.fogMode = revertFogMode;
        RenderSettings.fogDensity = revertDensity;
        RenderSettings.fog = revertFogState;
    }
}
