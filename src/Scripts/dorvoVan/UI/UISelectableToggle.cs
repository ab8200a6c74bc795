/*
 * Adds Toggle behaviour to UISelectable. Submit flips isOn, selection tints the toggle image red,
 * and deselection sets it back to white.
 */
using UnityEngine;
using UnityEngine.UI;

namespace dorvoVan.UI
{
  [RequireComponent(typeof(Toggle))]
  public class UISelectableToggle : UISelectable
  {
    private Toggle m_toggle;

    private void Awake()
    {
      Init();
    }
    
    protected override void Init()
    {
      base.Init();
      m_toggle = (Toggle)m_selectable;
    }

    protected override void OnSubmit()
    {
      base.OnSubmit();

      // Setting isOn through the property fires the toggle's onValueChanged listeners when the
      // value changes.
      m_toggle.isOn = !m_toggle.isOn;
    }

    protected override void OnDeselect()
    {
      base.OnDeselect();

      m_toggle.image.color = Color.white;
    }

    protected override void OnSelect()
    {
      base.OnSelect();
      
      m_toggle.image.color = Color.red;
    }
  }
}
