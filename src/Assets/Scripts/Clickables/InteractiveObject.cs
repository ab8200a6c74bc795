/*
 * Routes a click on an object to its configured behaviours, depending on which inventory item is
 * selected. Behave reads the selection from the engine inventory. With no item selected, each
 * behaviour runs its plain Behave. Otherwise the item is checked against the accepted list or the
 * accept-all flag, and then either goes to every behaviour or triggers the inventory's rejection
 * coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using Prime31.MessageKit;
using Brisatec.Framework;

[AddComponentMenu("Behaviours/InteractiveObject")]
public class InteractiveObject : MonoBehaviour
{
    [SerializeField]
    private InteractiveObjectBehaviour[] behaviour;

    [Header("Inventory items which interacts with this object. Check Accept All Inventory Items to ignore this list.")]
    [SerializeField]
    private INVENTORY_ITEM[] itemInteraction;
    [SerializeField]
    private bool m_AcceptAllInventoryItems;

    [SerializeField]
    private List<string> tags;

    /// <summary>
    /// Reset at the start of every Behave call, so a match from an earlier click never carries
    /// over.
    /// </summary>
    private bool interactionInventoryItemFound = false;
    private INVENTORY_ITEM inventoryItemSelected;

    public bool ContainsTag(string _tag)
    {
        return tags.Contains(_tag);
    }

    public void Behave()
    {
        interactionInventoryItemFound = false;
        inventoryItemSelected = Engine.GetInventory().GetSelectedItem();

        if (inventoryItemSelected != INVENTORY_ITEM.NULL)
        {
            for (int i = 0; i < itemInteraction.Length; i++)
            {
                // Each matching entry posts ITEM_ACCEPTED, so an item listed twice posts it twice;
                // when only the accept-all flag lets an item through, nothing is posted.
                if (itemInteraction[i] == inventoryItemSelected)
                {
                    MessageKit.post(MessageType.ITEM_ACCEPTED);
                    interactionInventoryItemFound = true;
                }
            }

            if (interactionInventoryItemFound || m_AcceptAllInventoryItems)
            {
                foreach (InteractiveObjectBehaviour bhvr in behaviour)
                {
                    bhvr.InventoryItemInteractionBehave(inventoryItemSelected);
                }
            }
            else
            {
                // Started on this component, so the rejection coroutine stops if this object is
                // deactivated or destroyed.
                StartCoroutine(Engine.GetInventory().RejectSelectedItem());
            }
        }
        else
        {
            foreach (InteractiveObjectBehaviour bhvr in behaviour)
            {
                if (bhvr != null)
                {
                    bhvr.Behave();
                }
                else
                {
                    Debug.LogWarning("No behaviour found.");
                }
            }
        }
    }
}
