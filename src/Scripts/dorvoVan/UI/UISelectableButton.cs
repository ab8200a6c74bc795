/*
 * Adds Button behaviour to UISelectable for controller navigation. Selection visuals use the first
 * of three options that applies: an animator bool; otherwise, when no onSelectObject is set, the
 * button image colour from the engine UI settings; otherwise showing and hiding onSelectObject.
 * Submit invokes the button's onClick, which runs the same listeners as a click.
 */
using UnityEngine;
using UnityEngine.UI;

using Brisatec;

namespace dorvoVan.UI
{
  [RequireComponent(typeof(Button))]
  public class UISelectableButton : UISelectable
  {
    [SerializeField]
    private GameObject onSelectObject;
    [SerializeField]
    private Animator onSelectAnimator;

    private Button m_button;

    /// <summary>
    /// The name is hashed once per instance, so SetBool avoids a string lookup on each call.
    /// </summary>
    private readonly int IS_SELECTED_BOOL_ANIM_PARAM = Animator.StringToHash("IsSelectedBool");

    private void Awake()
    {
      Init();
    }

    protected override void Init()
    {
      base.Init();
      // m_selectable comes from base.Init, and the cast throws if it is not a Button.
      m_button = (Button)m_selectable;

      if(onSelectObject != null)
      {
        // This is hidden at start. When an animator is also assigned, the animator branch wins and
        // this object stays hidden.
        onSelectObject.SetActive(false);
      }
    }

    protected override void OnSubmit()
    {
      base.OnSubmit();
      m_button.onClick.Invoke();
      Debug.LogFormat("{0} is acting", gameObject.name);
    }

    protected override void OnDeselect()
    {
      base.OnDeselect();

      if (onSelectAnimator != null)
      {
        onSelectAnimator.SetBool(IS_SELECTED_BOOL_ANIM_PARAM, false);
      }
      else if (onSelectObject == null)
      {
        m_button.image.color = Engine.Settings.UISettings.DefaultButtonColor;
      }
      else
      {
        onSelectObject.SetActive(false);
      }
    }

    protected override void OnSelect()
    {
      base.OnSelect();

      if (onSelectAnimator != null)
      {
        onSelectAnimator.SetBool(IS_SELECTED_BOOL_ANIM_PARAM, true);
      }
      else if (onSelectObject == null) 
      {
        m_button.image.color = Engine.Settings.UISettings.SelectedButtonColor;
      }
      else
      {
        onSelectObject.SetActive(true);
      }
    }
  }
}
