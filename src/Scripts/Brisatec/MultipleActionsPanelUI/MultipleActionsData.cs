/*
 * Holds the buttons for one opening of the actions panel. Calling the constructor with no
 * arguments gives an empty array, while passing null explicitly leaves the array null, which Open
 * rejects. Each ButtonData is read-only after construction, and EnableTouchOnEnd defaults to
 * false.
 */
using UnityEngine;

using System;

namespace Brisatec.UI
{
  public class MultipleActionsData
  {
    public MultipleActionsData.ButtonData[] buttonData;

    public MultipleActionsData(params MultipleActionsData.ButtonData[] buttonData)
    {
      this.buttonData = buttonData;
    }

    public class ButtonData
    {
      public ButtonData(Sprite buttonImage, Action buttonAction, bool enableTouchOnEnd = false)
      {
        ButtonImage = buttonImage;
        ButtonAction = buttonAction;
        EnableTouchOnEnd = enableTouchOnEnd;
      }

      public Sprite ButtonImage { get; private set; }
      public Action ButtonAction { get; private set; }

      public bool EnableTouchOnEnd { get; private set; }
    }
  }
}
