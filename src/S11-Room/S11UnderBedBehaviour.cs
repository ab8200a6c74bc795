/*
 * Handles the space under the bed, where the trap door key is recovered with the magnet. A plain
 * tap shows a hint that depends on the level and on whether the key is already taken. Using the
 * magnet locks input and runs TakeKey. TakeKey adds the key to the inventory, sets S11_KEY_TAKEN
 * and saves, or rejects the magnet if the key was already taken.
 */
using UnityEngine;
using System.Collections;

/*=============================================================================
 * Class S11UnderBedBehaviour
 *==============================================================================*/
/// <summary>
/// This class handles S11UnderBed objects behaviour<br>
/// </summary>
[AddComponentMenu("Behaviours/S11-Room/S11UnderBedBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S11UnderBedBehaviour : InteractiveObjectBehaviour
{
    public AudioClip keyAudioClip;

    bool behaveIsDone = true;

    public override
    void Behave()
    {
        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO))
        {
            // On level 2 the line depends on whether the key has been taken. Level 1 always uses
            // the first line, and other levels show nothing.
            if (LevelManager.CurrentLevel == LEVEL.LEVEL_2)
            {
                if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_KEY_TAKEN))
                {
                    Engine.GetDialogBallon().Pop("D11_UNDERBED_1");
                }
                else
                {
                    Engine.GetDialogBallon().Pop("D11_UNDERBED_2");
                }
            }
            else if(LevelManager.CurrentLevel == LEVEL.LEVEL_1)
            {
                Engine.GetDialogBallon().Pop("D11_UNDERBED_1");
            }
        }
    }

    public override
    void InventoryItemInteractionBehave(INVENTORY_ITEM item)
    {
        if (behaveIsDone)
        {
            if (item == INVENTORY_ITEM.MAGNET)
            {
                Engine.SetTouchEnabled(false);
                behaveIsDone = false;
                StartCoroutine(TakeKey());
            }
        }
    }

    IEnumerator TakeKey()
    {
        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_KEY_TAKEN))
        {
            Engine.GetInventory().ResetSelectedItem();
            WELVEREX_SoundFxManager.PlaySoundFx(keyAudioClip);
            // AddItem returns how long its add effect lasts. The flag is set and the game saved
            // only after that time.
            yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.TRAP_DOOR_KEY));
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S11_KEY_TAKEN);
            IOManager.SaveGame();
        }
        else
        {
            yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
        }

        // Both the reject and take paths end here, so input is always given back.
        behaveIsDone = true;
        Engine.SetTouchEnabled(true);
    }
}
