/*
 * Binds one inventory entry to a button: Init sets its sprite and examine text, wires the click to
 * a caller-supplied callback, then activates the object.
 */
using dorvoVan.UI;
using Brisatec.Actions;
using Brisatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brisatec.UI
{
    public class InventoryItem : MonoBehaviour
    {
        [SerializeField]
        private Button button;
        [SerializeField]
        private Image itemImage;
        private string itemInfo;

        private UISelectableButton m_uiSelectableButton;
        private bool m_BehaveIsDone = true;

        private void Awake()
        {
            m_uiSelectableButton = GetComponent<UISelectableButton>();
        }

        public InventoryItem Init(INVENTORY_ITEM item, System.Action<INVENTORY_ITEM> onPointerClick)
        {
            itemImage.sprite = item.GetSprite();
            itemInfo = Language.T(item.ToString());

            // Removing old listeners first lets a reused item call back only with its new item.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                Debug.Log("inventory item");
                // Each item reports one click and then ignores further clicks until Reset or
                // another Init sets the flag back.
                if (!m_BehaveIsDone) return;
                m_BehaveIsDone = false;
                onPointerClick(item);
            });
            m_BehaveIsDone = true;
            gameObject.SetActive(true);
            return this;
        }

        public void Reset()
        {
            m_BehaveIsDone = true;
        }

        public string Examine
        {
            get
            {
                return itemInfo;
            }
        }

        /// <summary>
        /// Reads the UISelectableButton fetched in Awake, so that component must be on the same
        /// object.
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_uiSelectableButton.Selected;
            }
        }
    }
}
