/*
 * Lets the player take the cave altar stone. Touching it plays a sound, hides the stone's mesh and
 * collider, adds the first stone item the inventory lacks, and sets two saved flags. Start reads
 * the first of those flags, so a stone already taken stays hidden after a reload.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22CaveAltarStoneBehaviour")]
public class S22CaveAltarStoneBehaviour : InteractiveObjectBehaviour 
{
	public AudioClip getStoneAudioClip;

	private MeshRenderer thisMeshRenderer;
	private Collider thisCollider;

	private void Start()
	{
		thisMeshRenderer = GetComponent<MeshRenderer> ();
		thisCollider = GetComponent<Collider> ();

		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_CAVE_ALTAR_STONE_TAKEN))
		{
			HideStone();
		}
	}

	public override void Behave ()
	{
		Engine.SetTouchEnabled(false);
		StartCoroutine (GetStone());
	}

	private void HideStone()
	{
		thisMeshRenderer.enabled = false;
		thisCollider.enabled = false;
	}

	private IEnumerator GetStone()
	{
		WELVEREX_SoundFxManager.PlaySoundFx(getStoneAudioClip, .8f);
		
		HideStone();

		// Fills the first free item among STONE_1 to STONE_3 and waits for the duration AddItem
		// returns. If all three are already held, no item is added, but both flags are still set.
		if(!Engine.GetInventory().IsItemExists(INVENTORY_ITEM.STONE_1))
		{
			yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_1));
		} 
		else if(!Engine.GetInventory().IsItemExists(INVENTORY_ITEM.STONE_2))
		{
			yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_2));
		}
		else if(!Engine.GetInventory().IsItemExists(INVENTORY_ITEM.STONE_3))
		{
			yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.STONE_3));
		}

		
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S22_CAVE_ALTAR_STONE_TAKEN);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_AN_ALTAR_STONE_TAKEN);
		
		Engine.SetTouchEnabled(true);
	}
}
