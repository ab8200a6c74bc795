/*
 * Handles the locker that holds the trap door lock. A plain tap shows a hint line. Using the trap
 * door key from the inventory runs the unlock sequence. UnlockTrapDoor plays the key animation,
 * removes the key object and sets the S11_TRAP_DOOR_UNLOCKED flag. It then saves and reports the
 * achievement. Start reads that same flag, so a loaded game with the door already unlocked has no
 * tappable locker.
 */
using UnityEngine;
using System.Collections;

/*=============================================================================
 * Class S11LockerBehaviour
 *==============================================================================*/
/// <summary>
/// This class handles S11Locker objects behaviour<br>
/// </summary>
[AddComponentMenu("Behaviours/S11-Room/S11LockerBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S11LockerBehaviour : InteractiveObjectBehaviour
{
    /// <summary>
    /// Name of the clip on the key's Animation component; it is used both to play the clip and to
    /// read its length.
    /// </summary>
    static string unlockAnimation = "key-unlock";
    public AudioSource unlockAudioSource;

    /// <summary>
    /// Filled in at runtime by name lookup when the key is used, so any value set in the inspector
    /// is replaced.
    /// </summary>
    public GameObject key;
    bool behaveIsDone = true;
    
    void Start()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED))
        {
            GetComponent<Collider>().enabled = false;
        }
    }

    public override
    void Behave()
    {
        // The hint is shown only outside the intro and only while the door is still locked.
        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.GAME_INTRO) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED))
        {
            Engine.GetDialogBallon().Pop("D11_LOCKER");
        }
    }

    public override
    void InventoryItemInteractionBehave(INVENTORY_ITEM item)
    {
        if (behaveIsDone)
        {
            if (item == INVENTORY_ITEM.TRAP_DOOR_KEY)
            {
                behaveIsDone = false;
                // The key is looked up by the name of its instantiated copy.
                key = GameObject.Find("key(Clone)");
                StartCoroutine(UnlockTrapDoor());
            }
        }
    }
    
    IEnumerator UnlockTrapDoor()
    {
        if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED))
        {
            Engine.GetInventory().ResetSelectedItem();
            unlockAudioSource.Play();
            AnimationManager.PlayAnimation(key, unlockAnimation);
            // Waits exactly one play of the unlock clip before the key is hidden and destroyed.
            yield return new WaitForSeconds(key.GetComponent<Animation>()[unlockAnimation].length);

            GetComponent<Collider>().enabled = false;
            key.GetComponent<MeshRenderer>().enabled = false;
            Destroy(key);
            // The flag is set before saving, so the saved game records the unlocked door.
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S11_TRAP_DOOR_UNLOCKED);
            IOManager.SaveGame();

            WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.UNLOCK_TRAP_DOOR);
        }
        else
        {
            // The key is rejected if the door is already unlocked. The busy flag is still cleared
            // below once the rejection finishes.
            yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
        }
        
        behaveIsDone = true;
        yield return null;
    }
}
