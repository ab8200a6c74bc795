/*
 * Sets a uniform local scale from the engine's device screen size class, using one inspector value
 * each for phone, tablet and normal. GetLocalScale returns the same choice so other code can match
 * it.
 */
using UnityEngine;

/// <summary>
/// Scale UI opimisation.
/// </summary>
public class WELVEREX_ScaleUIOptimisation : MonoBehaviour
{
  private Transform _thisTransform;
  public float phoneLocalScale = 1.0f;
  public float tabletLocalScale = 1.0f;
  public float normalLocalScale = 1.0f;

  void Start()
  {
    _thisTransform = GetComponent<Transform> ();

    if (_thisTransform != null)
    {
      // Any other size class leaves the scale as authored.
      if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.PHONE)
      {
        _thisTransform.localScale = new Vector3(phoneLocalScale, phoneLocalScale, phoneLocalScale);
      }
      else if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.TABLET)
      {
        _thisTransform.localScale = new Vector3(tabletLocalScale, tabletLocalScale, tabletLocalScale);
      }
      else if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.NORMAL)
      {
        _thisTransform.localScale = new Vector3(normalLocalScale, normalLocalScale, normalLocalScale);
      }
    }
  }
  
  public float GetLocalScale()
  {
    if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.PHONE)
    {
      return phoneLocalScale;
    }
    else if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.TABLET)
    {
      return tabletLocalScale;
    }
    else if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.NORMAL)
    {
      return normalLocalScale;
    }
    // This is the fallback for a size class not listed above. In that case Start leaves the
    // transform unchanged rather than setting 1.
    return 1f;
  }
}
