/*
 * Collects a set of lightmap textures, either assigned in the inspector or loaded by index from
 * Resources, plus optional light probes. Start creates the path builder and either allocates the
 * texture array for loading or takes the count from the assigned array. LoadLightmaps fills the
 * array from Lightmaps/<directory>/LightmapFar-0 up to LightmapFar-(count-1).
 */
using UnityEngine;
using System.Text;

public class ChangeLightmaps : MonoBehaviour
{
    public Texture2D[] lightmap;            //Array of Lightmaps
    public bool useLightProbes;
    public LightProbes lighProbes;

    public bool loadFromFile;
    public string lightmapDirectory;                  // The name of the Lightmap directory
    public int lightmapCount;

    /// <summary>
    /// A single builder is reused for every path and cleared before each one.
    /// </summary>
    private StringBuilder path;
    private int i;

    LightmapData[] lightmapsArray;
    bool lighmapsLoaded;

    void Start()
    {
        path    = new StringBuilder();

        lightmapsArray    = LightmapSettings.lightmaps;
        lighmapsLoaded    = false;

        //load or set lightmaps
        if ( loadFromFile )
        {
            lightmap    = new Texture2D[ lightmapCount ] ;
        }
        else
        {
            // When textures are assigned in the inspector, the count follows the array, which
            // keeps LoadLightmaps' loop within bounds.
            lightmapCount = lightmap.Length;
        }
    }

    /// <summary>
    /// Start must run first, because this method uses the path builder and the array that Start
    /// allocates.
    /// </summary>
    void LoadLightmaps()
    {
        for ( i = 0; i < lightmapCount; i++ )
        {
            // Clearing first stops the previous path from prefixing the next one.
            path.Remove( 0, path.Length );
          
            path.Append( "Lightmaps/" );
            path.Append( lightmapDirectory );
            path.Append( "/LightmapFar-" );
            path.Append( i.ToString() );

            // The as cast gives null for a missing asset or one that is not a Texture2D, so a slot
            // can end up null.
            lightmap[i] = Resources.Load( path.ToString()) as Texture2D;
        }

        if ( useLightProbes)
        {
            path.Remove( 0, path.Length );

            path.Append( "Lightmaps/" );
            path.Append( lightmapDirectory );
            path.Append( "/LightProbes" );
            lighProbes = Resources.Load( path.ToString()) as LightProbes;
        }

        lighmapsLoaded = true;
    }

    public void LightmapSwitch()
    {
    }
}
