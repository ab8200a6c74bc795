/*
 * Fades a message panel in and out by animating a public alpha value, optionally switching the
 * active camera and blocking touch input during each fade. The ShowMessage and HideMessage
 * overloads start a coroutine and return the fade duration, so callers can wait that long. The
 * coroutines move the state from CLOSE through ANIM to OPEN on show, and back to CLOSE on hide.
 * Update copies the animation's current value into AlphaValue each frame while it runs. _Start
 * must run before any show or hide, because it creates the LerpAnimation they use.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 메시지 패널 UI
/// </summary>
public class WELVEREX_MessagePanelUI : MonoBehaviour
{
  public enum STATE
  {
    CLOSE,
    OPEN,
    ANIM
  }
  /// <summary>
  /// Follows the lerp animation during a fade and is snapped to exactly 1 or 0 when the fade ends.
  /// </summary>
  public float AlphaValue
  {
    get;
    private set;
  }
  public bool IsVisible
  {
    get;
    private set;
  }
  public WELVEREX_MessagePanelColorParenting bgColor;
  public Camera panelCamera;
  public bool forceTouchDisableAfterExitTrigger;
  public float fadeDuration = 0.5f;

  /// <summary>
  /// IsOpen is true only in OPEN, so it returns false while a fade is running.
  /// </summary>
  protected STATE messagePanelState;

  private LerpAnimation alphaLerpAnim;

  /// <summary>
  /// Saved on show before rotation is locked, so hide unlocks rotation only if it was unlocked
  /// beforehand.
  /// </summary>
  protected bool _wasCameraRotationLocked;

  void Start()
  {
    _Start();
  }

  public void _Start()
  {
    // Also resets the panel to closed and fully transparent.
    alphaLerpAnim = gameObject.AddComponent<LerpAnimation>();
    AlphaValue = 0.0f;
    messagePanelState = STATE.CLOSE;
  }

  public bool IsOpen()
  {
    if (messagePanelState == STATE.OPEN) return true;

    return false;
  }

  /// <summary>
  /// Defaults to a black background, switching camera and blocking touch.
  /// </summary>
  public float ShowMessage()
  {
    StartCoroutine(ShowMessageIEnumerator(Color.black, true, true));

    return fadeDuration;
  }

  public float ShowMessage(bool changeActiveCamera)
  {
    StartCoroutine(ShowMessageIEnumerator(Color.black, changeActiveCamera, true));

    return fadeDuration;
  }

  public float ShowMessage(bool changeActiveCamera, bool changeTouchEnabled)
  {
    StartCoroutine(ShowMessageIEnumerator(Color.black, changeActiveCamera, changeTouchEnabled));

    return fadeDuration;
  }

  public float ShowMessage(Color backgroundColor)
  {
    StartCoroutine(ShowMessageIEnumerator(backgroundColor, true, true));

    return fadeDuration;
  }

  public float ShowMessage(Color backgroundColor, bool changeActiveCamera)
  {
    StartCoroutine(ShowMessageIEnumerator(backgroundColor, changeActiveCamera, true));

    return fadeDuration;
  }

  protected IEnumerator ShowMessageIEnumerator(Color backgroundColor ,bool changeActiveCamera, bool changeTouchEnabled)
  {
    // Touch stays off for the whole fade and comes back on only after the panel reaches OPEN.
    if (changeTouchEnabled) Engine.SetTouchEnabled(false);

    if (bgColor != null)
    {
      bgColor.baseColor = backgroundColor;
    }
    messagePanelState = STATE.ANIM;
    IsVisible = true;

    // smooth animation show panel.
    alphaLerpAnim.SmoothStep (AlphaValue, 1.0f, fadeDuration);

    yield return new WaitForSeconds(fadeDuration);

    AlphaValue = 1.0f;

    if (changeActiveCamera)
    {
      // Falls back to the GUI camera when no panel camera is assigned.
      if (panelCamera == null)
      {
        Engine.SetActiveCamera(Engine.GetGUICamera());
      }
      else
      {
        Engine.SetActiveCamera(panelCamera);
      }
      _wasCameraRotationLocked = Engine.GetCameraManager().isCameraRotationLocked();
      Engine.GetCameraManager().LockRotation();
    }

    messagePanelState = STATE.OPEN;

    if (changeTouchEnabled) Engine.SetTouchEnabled(true);
  }

  public float HideMessage()
  {
    // Defaults to switching camera and blocking touch, with no forced disable afterwards.
    StartCoroutine(HideMessageIEnumerator(true, true, false));

    return fadeDuration;
  }

  public float HideMessage(bool changeActiveCamera)
  {
    StartCoroutine(HideMessageIEnumerator(changeActiveCamera, true, false));

    return fadeDuration;
  }

  public float HideMessage(bool changeActiveCamera, bool changeTouchEnabled)
  {
    StartCoroutine(HideMessageIEnumerator(changeActiveCamera, changeTouchEnabled, false));

    return fadeDuration;
  }

  public float HideMessage(bool changeActiveCamera, bool changeTouchEnabled, bool forceTouchDisableAfterExit)
  {
    StartCoroutine(HideMessageIEnumerator(changeActiveCamera, changeTouchEnabled, forceTouchDisableAfterExit));

    return fadeDuration;
  }

  protected IEnumerator HideMessageIEnumerator(bool changeActiveCamera, bool changeTouchEnabled, bool forceTouchDisableAfterExit)
  {
    if (changeTouchEnabled) Engine.SetTouchEnabled(false);
    messagePanelState = STATE.ANIM;

    // smooth animation hide panel.
    alphaLerpAnim.SmoothStep (AlphaValue, 0.0f, fadeDuration);

    yield return new WaitForSeconds(fadeDuration);

    AlphaValue = 0.0f;
    IsVisible = false;
    
    if (changeActiveCamera)
    {
      // Returns to the camera that was active before the show switched it.
      Engine.SetActiveCamera(Engine.GetPrevActiveCamera());
      if (!_wasCameraRotationLocked)
      {
        Engine.GetCameraManager().UnlockRotation();
      }
    }

    messagePanelState = STATE.CLOSE;
    if (changeTouchEnabled) Engine.SetTouchEnabled(true);

    // Runs after touch is re-enabled above, so touch ends up disabled once the panel closes.
    if (forceTouchDisableAfterExit)
    {
      Engine.SetTouchEnabled(false);
    }
  }

  void Update()
  {
    // Skips frames that run before _Start has created the animation.
    if (alphaLerpAnim == null)
    {
      return;
    }

    if (alphaLerpAnim.isAnimate)
    {
      AlphaValue = alphaLerpAnim.currentValue;
    }
  }
}
