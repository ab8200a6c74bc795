/*
 * Base for tappable objects: both hooks are empty virtuals for subclasses to override.
 */
using UnityEngine;

public class InteractiveObjectBehaviour : MonoBehaviour
{
    public virtual void Behave()
    {
    }

    public virtual void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
    {
    }
}
