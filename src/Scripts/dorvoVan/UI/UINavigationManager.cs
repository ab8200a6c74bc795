/*
 * Routes InputManager navigation events to the current UISelectable on this screen. Init selects
 * firstToSelect only when the controller type is XboxOne, then subscribes to the up, down, left,
 * right and submit events. When there is no current selection, every handler returns at once.
 * Reset deselects and unsubscribes, and OnDestroy unsubscribes too. Each Init must be followed by
 * Reset or destruction before the next Init, because a second Init adds a second handler per
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using Brisatec.Inputs;

namespace dorvoVan.UI
{
  public class UINavigationManager : MonoBehaviour
  {
    [SerializeField]
    private UISelectable firstToSelect;

    private UISelectable _currentSelection;

    public bool CanNavigate = true;

    private UISelectable previousSelection;

    private UISelectable currentSelection
    {
      get
      {
        return _currentSelection;
      }

      set
      {
        _currentSelection = value;
      }
    }

    public void SetFirst(UISelectable selectable)
    {
      // This takes effect only on the next Init; the current selection does not change.
      firstToSelect = selectable;
    }

    public void Init()
    {
      if(InputManager.inputControllerType == InputControllerType.XboxOne && firstToSelect != null)
      {
        firstToSelect.Select();
        currentSelection = firstToSelect;
      }

      InputManager.OnUINavigationUp += findUp;
      InputManager.OnUINavigationDown += findDown;
      InputManager.OnUINavigationLeft += findLeft;
      InputManager.OnUINavigationRight += findRight;
      InputManager.OnUINavigationSubmit += submit;
    }

    private void OnEnable()
    {

    }

    private void OnDestroy()
    {
      InputManager.OnUINavigationUp -= findUp;
      InputManager.OnUINavigationDown -= findDown;
      InputManager.OnUINavigationLeft -= findLeft;
      InputManager.OnUINavigationRight -= findRight;
      InputManager.OnUINavigationSubmit -= submit;
    }

    private void findUp()
    {
      // This is null until Init selects something, so with other controller types the directional
      // handlers do nothing.
      if(currentSelection == null)
      {
        return;
      }
        
      // FindUp and its siblings may return null at an edge, and selectNew then keeps the current
      // selection.
      selectNew(currentSelection.FindUp());
    }
  
    private void findDown()
    {
      if(currentSelection == null)
      {
        return;
      }
        
      selectNew(currentSelection.FindDown());
    }
  
    private void findLeft()
    {
      if(currentSelection == null)
      {
        return;
      }
        
      selectNew(currentSelection.FindLeft());
    }

    private void findRight()
    {
      if(currentSelection == null)
      {
        return;
      }
        
      selectNew(currentSelection.FindRight());
    }

    private void submit()
    {
      if(currentSelection == null)
      {
        return;
      }

      // CanNavigate blocks submits here and moves in selectNew.
      if(!CanNavigate)
      {
        return;
      }

      currentSelection.Submit();
    }

    public void Reset()
    {
      // Clearing both selections means a later Init starts from firstToSelect again, if the
      // controller type allows it.
      previousSelection = null;
      if(currentSelection != null)
      {
        currentSelection.Deselect();
        currentSelection = null;
      }

      InputManager.OnUINavigationUp -= findUp;
      InputManager.OnUINavigationDown -= findDown;
      InputManager.OnUINavigationLeft -= findLeft;
      InputManager.OnUINavigationRight -= findRight;
      InputManager.OnUINavigationSubmit -= submit;
    }

    private void selectNew(UISelectable newSelection)
    {
      if(newSelection == null)
      {
        return;
      }

      if(!CanNavigate)
      {
        return;
      }

      // Moving from A to B calls A.Deselect and then B.Select, so A's visuals are cleared before
      // B's are set.
      previousSelection = currentSelection;
      currentSelection = newSelection;

      if(previousSelection != null)
      {
        previousSelection.Deselect();
      }

      currentSelection.Select();
    }
  }
}
