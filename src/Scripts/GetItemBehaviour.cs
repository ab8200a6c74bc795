/*
 * Turns a scene object into a collectible. Triggering it adds the item to the inventory, records
 * the pickup in the given state flag, destroys the object and re-enables input. On Start, a flag
 * that is already set removes the object, so a collected item does not come back.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/Generic/GetItemBehaviour")]
[RequireComponent(typeof(InteractiveObject))]

public class GetItemBehaviour : InteractiveObjectBehaviour {

    public INVENTORY_ITEM item;
    public FLAG_STATE_ID objectStateFlagId;

    void Start()
    {
        if (Engine.GetGameObjectsState().GetState(objectStateFlagId))
        {
            if (GetComponent<MeshRenderer>() != null)
            {
                GetComponent<MeshRenderer>().enabled = false;
            }
            Destroy(gameObject);
        }
    }

    public override void Behave()
    {
        if (GetComponent<MeshRenderer>() != null)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }

        Engine.GetInventory().AddItem(item);
        Engine.GetGameObjectsState().SetState(objectStateFlagId);
        Destroy(gameObject);

        Engine.SetTouchEnabled(true);
    }
}
