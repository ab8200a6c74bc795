/*
 * Builds and opens the multiple-actions panel from a MultipleActionsData, reusing a growing pool
 * of buttons cloned from a hidden template. Init must run before Open, because the exit button is
 * initialised from closeButtonData and ActionButton.Init reads its sprite. Each button reports
 * back through close, whose flag comes from the pressed button's EnableTouchOnEnd and decides
 * whether onClosePanel fires.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Brisatec.UI
{
  public class MultipleActionsUIManager : MonoBehaviour
  {
    public Action onOpenPanel;
    public Action onClosePanel;

    [SerializeField]
    private OverlayMenu panel;
    [SerializeField]
    private Transform buttonsContainer;
    [SerializeField]
    private ActionButton buttonTemplate;
    [SerializeField]
    private ActionButton exitActionButton;

    private MultipleActionsData.ButtonData closeButtonData;

    private List<ActionButton> actionButtonList = new List<ActionButton>();

    private void Awake()
    {
      Engine.SetMultipleActionsUIManager(this);
      buttonTemplate.gameObject.SetActive(false);
    }

    public void Init(Sprite closePanelSprite)
    {
      closeButtonData = new MultipleActionsData.ButtonData(closePanelSprite, null, true);
    }

    public void Open(MultipleActionsData multipleActionsData)
    {
      if(multipleActionsData == null)
      {
        return;
      }

      if(multipleActionsData.buttonData == null)
      {
        return;
      }

      Engine.TransitionCommand(GameStateCommand.ShowMultipleActionsPanel);

      // Every pooled button is hidden first, which also drops its gamepad subscription. Buttons
      // beyond this opening's count therefore stay hidden: a pool of 4 opened with 2 entries
      // re-initialises slots 0 and 1 and leaves 2 and 3 hidden.
      foreach(ActionButton button in actionButtonList)
      {
        button.Hide();
      }

      if(onOpenPanel != null)
      {
        onOpenPanel();
      }

      for(int i = 0; i < multipleActionsData.buttonData.Length; i++)
      {
        if (i < actionButtonList.Count)
        {
          // The gamepad index equals the entry's position in the array.
          actionButtonList[i].Init(multipleActionsData.buttonData[i], close, i);
        } else
        {
          actionButtonList.Add(Instantiate(buttonTemplate, buttonsContainer).Init(multipleActionsData.buttonData[i], close, i));
        }
      }

      // The exit button always uses gamepad index 2, whatever the entry count. SetAsLastSibling
      // keeps it after the cloned buttons in layout order.
      exitActionButton.Init(closeButtonData, close, 2);
      exitActionButton.GetComponent<RectTransform>().SetAsLastSibling();

      panel.Open();
    }

    public void Close()
    {
      // Passing false closes the panel without firing onClosePanel.
      close(false);
    }

    private void close(bool callOnClosePanel)
    {
      for(int i = 0; i < actionButtonList.Count; i++)
      {
        actionButtonList[i].SetInactive();
      }

      exitActionButton.SetInactive();

      panel.Close(null);

      if(callOnClosePanel && onClosePanel != null)
      {
        onClosePanel();
      }
    }
  }
}
