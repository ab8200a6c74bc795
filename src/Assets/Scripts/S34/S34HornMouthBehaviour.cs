/*
 * Horn mouth that shows an examine line on tap and accepts the tube from the inventory. Using the
 * tube removes it, plays a sound and waits out the tube's add animation. It then sets the
 * tube-added flag and saves before touch returns.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S34-Desert Horn/S34HornMouthBehaviour")]
public class S34HornMouthBehaviour : InteractiveObjectBehaviour
{
    public S34TubeBehaviour tubeBehaviour;
    public AudioClip addTubeAudioClip;

    public override void Behave()
    {
        Engine.GetDialogBallon().Pop("D34_HORN_EXAMINE");
    }

    public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
    {
        // Other inventory items are ignored without any feedback.
        if (selectedItem == INVENTORY_ITEM.TUBE)
        {
            Engine.SetTouchEnabled(false);
            StartCoroutine(AddTube());
        }
    }

    private IEnumerator AddTube()
    {
        Engine.GetInventory().RemoveItem(INVENTORY_ITEM.TUBE);
        WELVEREX_SoundFxManager.PlaySoundFx(addTubeAudioClip, 0.8f);
        yield return new WaitForSeconds(tubeBehaviour.AddTubeAnimate());
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S34_TUBE_ADDED);
        IOManager.SaveGame();
        Engine.SetTouchEnabled(true);

    }
}
