/*
 * Lets the player pick up a leaf. Several instances can exist, but only those marked reachable can
 * be taken. Unreachable ones show a dialog instead. Taking a leaf hides its mesh and collider and
 * plays a sound. It then adds the LEAF item, waits for the time AddItem returns, sets the
 * leaf-taken flag, saves and restores touch. On Start, a reachable leaf whose flag is already set
 * is hidden and made inert.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S24-Magic Room/S24LeafBehaviour")]
public class S24LeafBehaviour : InteractiveObjectBehaviour
{
   //Public variables
   public MeshRenderer leafMeshRenderer;
   public bool reachable;
   public AudioClip takeLeafAucioClip;

   //Properties
   private bool behaveIsDone = true;

   void Start ()
   {
      if(reachable && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_LEAF_TAKEN))
      {
         leafMeshRenderer.enabled = false;
         GetComponent<Collider>().enabled = false;
         // Setting behaveIsDone to false stops Behave from doing anything on this instance for the
         // rest of the scene.
         behaveIsDone = false;
      }
   }

   /// <summary>
   /// Player try to pick an leaf.
   /// </summary>
   public override void Behave ()
   {
      if(behaveIsDone)
      {
         if(!reachable)
         {
            Engine.GetDialogBallon().Pop("D24_CANNOT_REACH_LEAVES");
         }
         else if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_LEAF_TAKEN))
         {
            Engine.SetTouchEnabled(false);
            behaveIsDone = false;
            StartCoroutine(GetLeaf());
         }
      }
   }

   /// <summary>
   /// Get leaf
   /// </summary>
   private IEnumerator GetLeaf()
   {
      leafMeshRenderer.enabled = false;
      GetComponent<Collider>().enabled = false;
      WELVEREX_SoundFxManager.PlaySoundFx(takeLeafAucioClip, 0.8f);

      // AddItem returns a duration, which is used here to wait before the flag is set and the game
      // saved.
      yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.LEAF));

      Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_LEAF_TAKEN);

      //Save Game State
      IOManager.SaveGame();

      Engine.SetTouchEnabled(true);
   }
}
