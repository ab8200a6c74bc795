using Brisatec.Actions;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class ItemSelectionUI : OverlayMenu
    {
        [SerializeField]
        private Image m_SelectedItemImage;

        private void Awake()
        {
            Engine.GetInventory().onSelectItem += ShowSelectedItem;
            Engine.GetInventory().onDeselectItem += ClearSelection;
            MessageKit.addObserver(40, ClearSelection);
        }

        private void OnDestroy()
        {
            Engine.GetInventory().onSelectItem -= ShowSelectedItem;
            Engine.GetInventory().onDeselectItem -= ClearSelection;
            MessageKit.removeObserver(40, ClearSelection);
        }

        private void ShowSelectedItem(INVENTORY_ITEM item)
        {
            m_SelectedItemImage.gameObject.SetActive(true);
            m_SelectedItemImage.sprite = item.GetSprite();
            Open();
        }

        private void ClearSelection()
        {
            Close();
        }
    }
}
