/*
 * Lets the player place an empty cup on the coffee rack. An empty cup is taken from the inventory,
 * the rack's own cup is made visible and clickable, a sound plays, S13_COFFEE_CUP_PLACED_EMPTY is
 * set and the game is saved. A coffee or water cup is handed back with a balloon.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/Coffee Puzzle/S13CoffeeCupRackBehaviour")]
public class S13CoffeeCupRackBehaviour : InteractiveObjectBehaviour {

    public GameObject cup;
    public AudioSource coffeeCupAudioSource;
    public AudioClip cupAudioClip;
    bool behaveIsDone = true;

    public override void Behave() {
        Engine.GetDialogBallon().Pop("D13_COFFEE_CUP_RACK_1");
    }

    public override void InventoryItemInteractionBehave(INVENTORY_ITEM item) {
        if (behaveIsDone) {
            switch (item) {
                case INVENTORY_ITEM.CUP_EMPTY:
                    Engine.SetTouchEnabled(false);
                    // Runs synchronously, so touch is disabled and re-enabled within this call.
                    AddCupToRack();
                    break;
                case INVENTORY_ITEM.CUP_COFFEE:
                case INVENTORY_ITEM.CUP_WATER:
                    StartCoroutine(RejectCup());
                    break;
            }
        }
    }

    IEnumerator RejectCup() {
        // The balloon shows only after the cup has been handed back.
        yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
        Engine.GetDialogBallon().Pop("D13_COFFEE_CUP_RACK_2");
        behaveIsDone = true;
    }

    void AddCupToRack() {
        Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CUP_EMPTY);
        cup.GetComponent<MeshRenderer>().enabled = true;
        cup.GetComponent<Collider>().enabled = true;
        coffeeCupAudioSource.clip = cupAudioClip;
        coffeeCupAudioSource.Play();
        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY);
        IOManager.SaveGame();

        Engine.SetTouchEnabled(true);
        behaveIsDone = true;
    }
}
