/*
 * Applies a per-device character size and font size to the TextMesh on this object, chosen once at
 * Start by the engine's screen size class (phone, tablet or normal). Without a TextMesh, or for
 * another size class, the text is left as authored.
 */
using UnityEngine;

/// <summary>
/// Text UI Mobile Optimisation
/// </summary>
public class WELVEREX_TextUIMobileOptimisation : MonoBehaviour
{
  /// <summary>
  /// These default to zero, so a size class left unset in the inspector gets zero values.
  /// </summary>
  public float phoneCharacterSize;
  public int phoneFontSize;
  public float tabletCharacterSize;
  public int tabletFontSize;
  public float normalCharacterSize;
  public int normalFontSize;
  private TextMesh thisTextMesh;

  void Start()
  {
    thisTextMesh = GetComponent<TextMesh> ();

    if (thisTextMesh != null)
    {
      if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.PHONE)
      {
        thisTextMesh.characterSize = phoneCharacterSize;
        thisTextMesh.fontSize = phoneFontSize;
      }
      else if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.TABLET)
      {
        thisTextMesh.characterSize = tabletCharacterSize;
        thisTextMesh.fontSize = tabletFontSize;
      }
      else if (Engine.GetDeviceScreenSize () == DEVICE_SCREEN_SZIE.NORMAL)
      {
        thisTextMesh.characterSize = normalCharacterSize;
        thisTextMesh.fontSize = normalFontSize;
      }
    }
  }
}
