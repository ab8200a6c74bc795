/*
 * Keeps a pooled grid of inventory item widgets in step with the inventory's add and remove
 * events, and shows the grid as an overlay menu. Init subscribes to those events, so items added
 * before Init is called never get a widget. Open rebuilds the keyboard or gamepad links between
 * the visible items and picks the first active one. Clicking an item selects it in the inventory,
 * disables the menu's input and closes the menu; Open turns input back on. Optional mobile buttons
 * open hint, task, help and settings sub-menus, with only one of them open at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using dorvoVan.UI;
using Brisatec.Actions;
using Brisatec.Framework;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class InventoryMenu : OverlayMenu
    {
        public Action onGoToMainMenuAction;

        [SerializeField]
        private GameObject m_InventoryMainContainer;
        [SerializeField]
        private InventoryItem itemTemplate;
        [SerializeField]
        private Transform itemContainer;

        [Header("This must be null for Mobile HUD")]
        [SerializeField]
        private Text examinationText;
        [SerializeField]
        private CanvasGroup canvasGroup;

        /// <summary>
        /// Widgets for items now in the inventory, in the order they were added; Open and Update
        /// walk this list.
        /// </summary>
        private List<InventoryItem> activeItemsList = new List<InventoryItem>();

        /// <summary>
        /// Lookup from inventory item to its widget, holding the same widgets as activeItemsList;
        /// AddItem and RemoveItem keep the two in step.
        /// </summary>
        private Dictionary<INVENTORY_ITEM, InventoryItem> activeItems = new Dictionary<INVENTORY_ITEM, InventoryItem>();
        /// <summary>
        /// Hidden widgets waiting to be reused, so removing and re-adding items does not create new
        /// objects.
        /// </summary>
        private Queue<InventoryItem> deactivatedItems = new Queue<InventoryItem>();

        [Header("Mobile HUD")]
        [SerializeField]
        private Button m_MainMenuButton;
        [SerializeField]
        private HintButton m_HintButton;
        [SerializeField]
        private HintMenu m_HintMenu;
        [SerializeField]
        private Button m_TaskMenuButton;
        [SerializeField]
        private TaskMenu m_TaskMenu;
        [SerializeField]
        private Button m_HelpMenuButton;
        [SerializeField]
        private InventoryHelpMenu m_HelpMenu;
        [SerializeField]
        private Button m_SettingsMenuButton;
        [SerializeField]
        private InventorySettingsMenu m_SettingsMenu;

        [Header("Navigation")]
        [SerializeField]
        private int m_inventoryWidthInItemUnits = 4;
        [SerializeField]
        private int m_inventoryHeightInItemUnits = 3;

        private List<OverlayMenu> m_SubMenus = new List<OverlayMenu>();

        public override OverlayMenu Init(Action onClose, Action onOpen)
        {
            base.Init(onClose, onOpen);
            // These events are static, so OnDestroy must unsubscribe or they keep calling into a
            // destroyed menu.
            WELVEREX_Inventory.OnAddItem += AddItem;
            WELVEREX_Inventory.OnRemoveItem += RemoveItem;

            itemTemplate.gameObject.SetActive(false);

            if (m_MainMenuButton != null)
            {
                m_MainMenuButton.onClick.AddListener(OpenMainMenu);
            }
            if (m_HintMenu != null)
            {
                // Sub-menus get no open or close callbacks, so opening or closing them never runs
                // this menu's own callbacks.
                m_HintMenu.Init(null, null);
                m_SubMenus.Add(m_HintMenu);
            }
            if (m_HintButton != null && m_HintMenu != null)
            {
                m_HintButton.GetComponent<Button>().onClick.AddListener(() => OpenSubMenu(m_HintMenu));
            }
            if (m_TaskMenu != null)
            {
                m_TaskMenu.Init(null, null);
                m_SubMenus.Add(m_TaskMenu);
            }
            if (m_TaskMenuButton != null && m_TaskMenu != null)
            {
                m_TaskMenuButton.onClick.AddListener(() => OpenSubMenu(m_TaskMenu));
            }
            if (m_HelpMenu != null)
            {
                m_HelpMenu.Init(null, null);
                m_SubMenus.Add(m_HelpMenu);
            }
            if (m_HelpMenuButton != null && m_HelpMenu != null)
            {
                m_HelpMenuButton.onClick.AddListener(() => OpenSubMenu(m_HelpMenu));
            }
            if (m_SettingsMenu != null)
            {
                m_SettingsMenu.Init(null, null);
                m_SubMenus.Add(m_SettingsMenu);
            }
            if (m_SettingsMenuButton != null && m_SettingsMenu != null)
            {
                m_SettingsMenuButton.onClick.AddListener(() => OpenSubMenu(m_SettingsMenu));
            }
            return this;
        }

        private void OnDestroy()
        {
            WELVEREX_Inventory.OnAddItem -= AddItem;
            WELVEREX_Inventory.OnRemoveItem -= RemoveItem;
        }

        public override void Open()
        {
            // The item grid is only shown while the inventory is not locked; the menu itself still
            // opens either way.
            m_InventoryMainContainer.SetActive(!Engine.GetInventory().IsLocked());
            base.Open();
            determineNavigation(m_inventoryWidthInItemUnits, m_inventoryHeightInItemUnits);
            // Clears the previous first choice, so if no item is active the navigation has no
            // starting selection.
            navigationManager.SetFirst(null);
            for (int i = 0; i < activeItemsList.Count; i++)
            {
                activeItemsList[i].Reset();
            }
            // Starts at index 1, so the first child of itemContainer is never chosen;
            // determineNavigation skips it the same way.
            for (int i = 1; i < itemContainer.childCount; i++)
            {
                Transform child = itemContainer.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    navigationManager.SetFirst(child.GetComponent<UISelectable>());
                    break;
                }
            }
            // Turns input back on, since onPointerClick turns it off when an item is picked.
            canvasGroup.interactable = true;
            if (m_HintButton != null)
            {
                m_HintButton.ClearHintMessage();
            }
        }

        private void Update()
        {
            // Without an examination text (the mobile layout), there is nothing to update.
            if (examinationText == null) return;
            if (!IsOpen) return;
            if (activeItemsList.Count == 0)
            {
                examinationText.text = string.Empty;
                return;
            }
            // Shows the examine text of the first selected item in add order, or clears the text
            // when none is selected.
            for (int i = 0; i < activeItemsList.Count; i++)
            {
                if (activeItemsList[i] != null && activeItemsList[i].Selected)
                {
                    examinationText.text = activeItemsList[i].Examine;
                    return;
                }
            }
            examinationText.text = string.Empty;
        }

        private void AddItem(INVENTORY_ITEM item)
        {
            // An item that already has a widget is ignored, so adding it twice never creates a
            // second one.
            if (activeItems.ContainsKey(item)) { return; }

            InventoryItem newInvItem;
            if (deactivatedItems.Count > 0)
            {
                // Reuses the oldest hidden widget and gives it the new item and the click handler.
                newInvItem = deactivatedItems.Dequeue().Init(item, onPointerClick);
                activeItems.Add(item, newInvItem);
                activeItemsList.Add(newInvItem);
            }
            else
            {
                newInvItem = Instantiate(itemTemplate, itemContainer).Init(item, onPointerClick);
                activeItems.Add(item, newInvItem);
                activeItemsList.Add(newInvItem);
            }
            // Moves the widget to the end of the container, so both the on-screen order and the
            // navigation order follow the order of adding; a reused widget leaves its old place.
            activeItems[item].gameObject.transform.SetAsLastSibling();
        }

        private void RemoveItem(INVENTORY_ITEM item)
        {
            if (!activeItems.ContainsKey(item)) { return; }

            // The widget is hidden and queued for reuse, not destroyed.
            activeItems[item].gameObject.SetActive(false);
            activeItemsList.Remove(activeItems[item]);
            deactivatedItems.Enqueue(activeItems[item]);
            activeItems.Remove(item);
        }

        /// <summary>
        /// Links each active item to its neighbours in a grid filled row by row. For example, with
        /// width 4, item 5 goes up to item 1, down to item 9 if it exists, and left to item 4; item
        /// 4 has no left link because 4 % 4 is 0.
        /// </summary>
        private void determineNavigation(int width, int height)
        {
            List<Selectable> selectables = new List<Selectable>();
            for (int i = 1; i < itemContainer.childCount; i++)
            {
                Transform child = itemContainer.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    selectables.Add(child.GetComponent<Selectable>());
                }
            }
            for (int i = 0; i < selectables.Count; i++)
            {
                Navigation navigation = selectables[i].navigation;
                // Every link is cleared first, so links left over from items that are now hidden
                // do not survive.
                navigation.selectOnLeft = null;
                navigation.selectOnRight = null;
                navigation.selectOnUp = null;
                navigation.selectOnDown = null;
                selectables[i].navigation = navigation;

                if (i + 1 < selectables.Count && i % width != height)
                {
                    navigation.selectOnRight = selectables[i + 1];
                }
                if (i - 1 >= 0 && i % width != 0)
                {
                    navigation.selectOnLeft = selectables[i - 1];
                }
                if (i + width < selectables.Count)
                {
                    navigation.selectOnDown = selectables[i + width];
                }
                if (i - width >= 0)
                {
                    navigation.selectOnUp = selectables[i - width];
                }
                selectables[i].navigation = navigation;
            }
        }

        /// <summary>
        /// Switches to the player camera and blocks further clicks before the selection is
        /// announced and the menu closes.
        /// </summary>
        private void onPointerClick(INVENTORY_ITEM item)
        {
            Engine.SetActiveCamera(Engine.GetPlayerCamera());
            canvasGroup.interactable = false;
            Engine.GetInventory().SelectItem(item);
            MessageKit<INVENTORY_ITEM>.post(MessageType.ITEM_SELECTED, item);
            Close();
        }

        private void OpenMainMenu()
        {
            // The main-menu action is passed to Close, where it runs instead of the stored close
            // callback; if it is null, the stored callback runs.
            Close(onGoToMainMenuAction);
            Engine.GetSceneManager().ChangeScene(SCENE.MAIN_MENU, LOCATION.DEFAULT_LOCATION, true);
        }

        /// <summary>
        /// Closes every other registered sub-menu before opening the requested one. A menu that is
        /// not in m_SubMenus is still opened, but the others are closed.
        /// </summary>
        private void OpenSubMenu(OverlayMenu overlayMenu)
        {
            for (int i = 0; i < m_SubMenus.Count; i++)
            {
                if (m_SubMenus[i] != overlayMenu)
                {
                    m_SubMenus[i].Close();
                }
            }
            overlayMenu.Open();
        }
    }
}
