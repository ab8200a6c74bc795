/*
 * Accepts the CRYSTALS item into the generator interior. The first use removes it from the
 * inventory, shows the crystal mesh and saves the placed flag. A later use while the flag is set
 * rejects the item. On load the crystal is visible only when placed and the capsule is not yet
 * charged.
 */
using System.Collections;
using Brisatec.U3D;
using UnityEngine;

[AddComponentMenu ("Behaviours/S31-Desert Relics/S31CapsulePropellerBaseBehaviour")]
public class S31GeneratorInteriorBehaviour : InteractiveObjectBehaviour {
	public MeshRenderer crystalMeshRenderer;

	bool behaveIsDone = true;

	void Start(){
		crystalMeshRenderer.enabled = false;
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_CRYSTAL_PLACED) && !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_CAPSULE_CHARGED)){
			crystalMeshRenderer.enabled = true;
		}
	}

	public override void Behave(){
		
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem){
		if ((selectedItem == INVENTORY_ITEM.CRYSTALS) && behaveIsDone){
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(PlaceCrystal(selectedItem));
		}
	}

	private IEnumerator PlaceCrystal(INVENTORY_ITEM selectedItem){
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S31_GENERATOR_CRYSTAL_PLACED)){
			// Waits for the inventory's reject coroutine to finish before touch is released.
			yield return StartCoroutine(Engine.GetInventory().RejectSelectedItem());
		}
		else{
			Engine.GetInventory().RemoveItem(selectedItem);
			crystalMeshRenderer.enabled = true;

			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S31_GENERATOR_CRYSTAL_PLACED);
			IOManager.SaveGame();
		}

		behaveIsDone = true;
		Engine.SetTouchEnabled(true);

		yield return null;
	}
}
