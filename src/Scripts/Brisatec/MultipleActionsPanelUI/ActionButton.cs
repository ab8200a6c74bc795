/*
 * One button on the multiple-actions panel that can be used by click or by gamepad. Init binds a
 * sprite, data and a callback and subscribes to the InputManager action event; SetInactive and
 * Hide remove that subscription. Both input paths end in act, which switches the engine to play
 * mode, runs the button's action and passes EnableTouchOnEnd to the callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using Brisatec.Inputs;

namespace Brisatec.UI
{
  public class ActionButton : MonoBehaviour
  {
    [SerializeField]
    private Image image;
    [SerializeField]
    private Button m_Button;
    private MultipleActionsData.ButtonData buttonData;
    private Action<bool> callback;

    private bool m_CanInteract = false;
    private int m_gamepadButtonIndex = -1;

    private void Awake()
    {
      m_Button.onClick.AddListener(act);
    }

    public ActionButton Init(MultipleActionsData.ButtonData data, Action<bool> callback, int gamepadButtonIndex)
    {
      buttonData = data;
      image.sprite = data.ButtonImage;

      this.callback = callback;

      m_gamepadButtonIndex = gamepadButtonIndex;

      // Each Init adds a handler, so a reused button must go through SetInactive or Hide before
      // the next Init. Otherwise it acts once per subscription.
      InputManager.OnActionAct += gamepadAct;

      m_CanInteract = true;
      gameObject.SetActive(true);

      return this;
    }

    private void OnDestroy()
    {
      InputManager.OnActionAct -= gamepadAct;
    }

    public void SetInactive()
    {
      m_CanInteract = false;
      m_gamepadButtonIndex = -1;
      InputManager.OnActionAct -= gamepadAct;
    }

    public void Hide()
    {
      SetInactive();
      gameObject.SetActive(false);
    }

    private void gamepadAct(int buttonIndex)
    {
      // Every subscribed button receives every gamepad index and keeps only its own. After
      // SetInactive the index is -1.
      if(m_gamepadButtonIndex != buttonIndex)
      {
        return;
      }

      act();
    }

    private void act()
    {
      // Ban the call if the actionButton is disabled.
      if(!gameObject.activeInHierarchy)
      {
        return;
      }

      // The state changes before the action runs, so the action already sees play mode.
      Engine.TransitionCommand(GameStateCommand.PlayMode);

      if(buttonData.ButtonAction != null)
      {
        buttonData.ButtonAction();
      }

      if(callback != null)
      {
        callback(buttonData.EnableTouchOnEnd);
      }
    }
  }
}
