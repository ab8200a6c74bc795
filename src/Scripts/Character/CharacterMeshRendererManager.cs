/*
 * Sets light probe usage on a fixed list of renderers depending on whether the scene holds any
 * LightProbeGroup. The check runs each time the INSTANTIATE_GAME_OBJECTS message is posted through
 * MessageKit, so the setting follows scene content as it changes.
 */
using UnityEngine;
using Prime31.MessageKit;
using UnityEngine.Rendering;

public class CharacterMeshRendererManager : MonoBehaviour
{
    [SerializeField]
    private Renderer[] m_renderers;

    private void Awake()
    {
        MessageKit.addObserver(ENGINE_EVENTS.INSTANTIATE_GAME_OBJECTS, checkLightProbeUsage);
    }

    private void OnDestroy()
    {
        // Removing the same observer stops a destroyed component from being called on later
        // messages.
        MessageKit.removeObserver(ENGINE_EVENTS.INSTANTIATE_GAME_OBJECTS, checkLightProbeUsage);
    }

    private void checkLightProbeUsage()
    {
        // check if no light probe 
        if (FindObjectOfType<LightProbeGroup>() == null)
        {
            setLightProbeUsage(LightProbeUsage.Off);
        }
        else
        {
            setLightProbeUsage(LightProbeUsage.BlendProbes);
        }
    }

    private void setLightProbeUsage(LightProbeUsage usage)
    {
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].lightProbeUsage = usage;
        }
    }
}
