/*
 * Lets the player pick up a saw in the cave once. Awake deactivates the object if the saw-taken
 * flag is already set. Behave runs TakeSaw, which hides the mesh, plays the sound, waits the
 * duration AddItem returns, then sets the flag, saves, restores touch and destroys the object half
 * a second later.
 */
#region USING_DIRECTIVES

using System.Collections;
using UnityEngine;

#endregion


[AddComponentMenu("Behaviours/S15-Cave/S15SawBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S15SawBehaviour : InteractiveObjectBehaviour
{
    #region FIELDS

    public AudioClip sawAudioClip;

    private bool behaveIsDone = true;

    #endregion

    #region PUBLIC_METHODS

    public void Awake()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S15_SAW_TAKEN))
        {
            gameObject.SetActive(false);
        }
    }

    public override void Behave()
    {
        if (behaveIsDone)
        {
            behaveIsDone = false;
            Engine.SetTouchEnabled(false);
            StartCoroutine(TakeSaw());
        }
    }

    #endregion

    #region PRIVATE_METHODS

    /// <summary>
    /// behaveIsDone is never reset here, since the object is destroyed shortly after touch returns.
    /// </summary>
    private IEnumerator TakeSaw()
    {
        if (GetComponent<MeshRenderer>() != null)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }

        WELVEREX_SoundFxManager.PlaySoundFx(sawAudioClip);

        yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.SAW));

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S15_SAW_TAKEN);

        IOManager.SaveGame();

        Engine.SetTouchEnabled(true);

        Destroy(gameObject, 0.5f);
    }

    #endregion
}
