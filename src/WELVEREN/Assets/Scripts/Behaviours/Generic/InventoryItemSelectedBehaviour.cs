/*
 * When the inventory is not locked, selecting the slot disables input and plays the choose sound.
 * It then records the item and its transform as selected, toggles the inventory and starts a slide
 * to local zero, which Update advances frame by frame.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/Inventory/ItemSelectedBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class InventoryItemSelectedBehaviour : InteractiveObjectBehaviour {

    public INVENTORY_ITEM item;

    private bool itemSelectedAnimation;
    private Vector3 origin;
    private float lerpTimer;
    private const float animationDuration = 0.1f;

    public override void Behave()
    {

        if (!Engine.GetInventory().IsLocked())
        {
            Engine.SetTouchEnabled(false);

            WELVEREX_SoundFxManager.PlaySoundFx(GUI_SOUND_FX.CHOOSE_INV_ITEM, 1);

            Engine.GetInventory().SetSelectedItem(item, transform);
            origin = this.transform.localPosition;
            lerpTimer = 0;
            itemSelectedAnimation = true;
            Engine.GetInventory().ToggleInventory();
		}
    }

    void Update() {
        if (itemSelectedAnimation)
        {
            lerpTimer += Time.deltaTime;
            // lerpTimer / 0.1 counts up from 0. At 60 fps the slide takes about six frames, and
            // Lerp clamps any value past 1 to the target.
            transform.localPosition = Vector3.Lerp(origin, Vector3.zero, lerpTimer / animationDuration);

            if (lerpTimer >= animationDuration) {
                itemSelectedAnimation = false;
            }
        }
    }
}
