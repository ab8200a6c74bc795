/*
 * Maps each INVENTORY_ITEM value to a sprite through a serialized list of pairs, stored as an
 * asset created from the Brisatec/Settings/Inventory menu. GetSprite scans the list in order and
 * returns the first matching entry's sprite, or null when the item has no entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brisatec.Settings
{
    [CreateAssetMenu(menuName = "Brisatec/Settings/Inventory")]
    public class InventorySettings : ScriptableObject
    {
        [System.Serializable]
        public class InventoryItemImage
        {
            public INVENTORY_ITEM type;
            public Sprite sprite;

            public INVENTORY_ITEM InventoryItemType
            {
                get { return type; }
            }

            public Sprite Sprite
            {
                get { return sprite; }
            }
        }

        /// <summary>
        /// Hidden from the default inspector; the list order decides which entry wins for a
        /// repeated item.
        /// </summary>
        [HideInInspector]
        public List<InventoryItemImage> inventoryItemImages;

        
        public Sprite GetSprite(INVENTORY_ITEM type)
        {
            for (int i = 0; i < inventoryItemImages.Count; i++)
            {
                if (inventoryItemImages[i].InventoryItemType == type)
                {
                    return inventoryItemImages[i].Sprite;
                }
            }

            return null;
        }
    }
}
