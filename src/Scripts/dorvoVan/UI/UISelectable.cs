/*
 * Wraps a Unity Selectable so selection can be driven from code. Select, Deselect and Submit set
 * the state and then call overridable hooks. The Find methods follow the Selectable's own
 * navigation and return the neighbour's UISelectable, or null. The Selectable is cached in Awake,
 * so the Find methods depend on Awake having run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace dorvoVan.UI
{
  [RequireComponent(typeof(Selectable))]
  public class UISelectable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
  {
    /// <summary>
    /// Set only through Select and Deselect.
    /// </summary>
    public bool Selected
    {
      get;
      private set;
    }

    protected Selectable m_selectable;

    public void OnPointerExit(PointerEventData eventData)
    {
      
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
      
    }

    private void Awake()
    {
      Init();
    }

    /// <summary>
    /// An override should call the base method so that m_selectable is still cached.
    /// </summary>
    protected virtual void Init()
    {
      m_selectable = GetComponent<Selectable>();
    }

    public void Select()
    {
      Selected = true;
      OnSelect();
    }

    public void Deselect()
    {
      Selected = false;
      OnDeselect();
    }

    public virtual void Submit()
    {
      OnSubmit();
    }

    protected virtual void OnSelect()
    {
      
    }

    protected virtual void OnDeselect()
    {

    }

    protected virtual void OnSubmit()
    {
      
    }

    public UISelectable FindDown()
    {
      return getIUISelectable(m_selectable.FindSelectableOnDown());
    }

    public UISelectable FindUp()
    {
      return getIUISelectable(m_selectable.FindSelectableOnUp());
    }

    public UISelectable FindLeft()
    {
      return getIUISelectable(m_selectable.FindSelectableOnLeft());
    }

    public UISelectable FindRight()
    {
      return getIUISelectable(m_selectable.FindSelectableOnRight());
    }

    private UISelectable getIUISelectable(Selectable selectable)
    {
      if(selectable == null)
      {
        return null;
      }
      
      // Also null when the neighbour has no UISelectable component.
      return selectable.GetComponent<UISelectable>(); 
    }
  }
}
