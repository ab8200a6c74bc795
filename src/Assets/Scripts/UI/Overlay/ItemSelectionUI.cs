/*
 * An overlay that shows the currently selected inventory item. It opens with the item's sprite
 * when the inventory raises onSelectItem, and closes on onDeselectItem or an ITEM_ACCEPTED
 * message. It subscribes in Awake, so it works even without Init; until Init is called, its open
 * and close callbacks stay null.
 */
using Brisatec.Actions;
using Brisatec.Framework;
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
            MessageKit.addObserver(MessageType.ITEM_ACCEPTED, ClearSelection);
        }

        private void OnDestroy()
        {
            Engine.GetInventory().onSelectItem -= ShowSelectedItem;
            Engine.GetInventory().onDeselectItem -= ClearSelection;
            MessageKit.removeObserver(MessageType.ITEM_ACCEPTED, ClearSelection);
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
