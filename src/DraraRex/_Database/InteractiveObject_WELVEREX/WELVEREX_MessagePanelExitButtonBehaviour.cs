/*
 * Closes one message panel, optionally opens another, then runs a one-shot follow-up behaviour.
 * The hide and the show run as coroutines on the panels, so the follow-up behaviour runs before
 * either fade has finished.
 */
using UnityEngine;

public class WELVEREX_MessagePanelExitButtonBehaviour : InteractiveObjectBehaviour
{
  public WELVEREX_MessagePanelUI messagePanelUI;
  public WELVEREX_MessagePanelUI showPanelUI;
  public bool colorRandomization;

  private InteractiveObjectBehaviour afterExitBehaviour;
  
  public void SetAfterExitBehaviour(InteractiveObjectBehaviour _ioBehaviour)
  {
    this.afterExitBehaviour = _ioBehaviour;
  }

  public override void Behave()
  {
    // This flag is one-shot. Passing true as the third argument keeps touch disabled after the
    // hide ends, and clearing the flag lets later exits hide normally.
    if (messagePanelUI.forceTouchDisableAfterExitTrigger)
    {
      messagePanelUI.HideMessage(true, true, true);
      messagePanelUI.forceTouchDisableAfterExitTrigger = false;
    }
    else
    {
      messagePanelUI.HideMessage();
    }
    
    if (showPanelUI != null)
    {
      if(colorRandomization)
      {
        // Passes a random value in the range 0 to 360 and three 1.0 arguments to ColorFromHSV.
        showPanelUI.ShowMessage(WELVEREX_ColorConverter.ColorFromHSV(Random.Range(0.0f, 360.0f), 1.0f, 1.0f, 1.0f));
      }
      else
      {
        showPanelUI.ShowMessage();
      }
    }

    // Unity's Object-to-bool test also skips a destroyed behaviour. Clearing the field after the
    // call means each SetAfterExitBehaviour gives at most one run.
    if (afterExitBehaviour)
    {
      afterExitBehaviour.Behave();
      afterExitBehaviour = null;
    }
  }
}
