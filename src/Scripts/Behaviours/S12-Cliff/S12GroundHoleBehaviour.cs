/*
 * Tapping the hole shows a dialog line. Using an item on it plants the coffee seed: the seed
 * object is moved under the first child at its local origin, its collider is enabled, the planted
 * flag is set, the item leaves the inventory and the game saves. Any other item only releases the
 * guard and touch.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12GroundHoleBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12GroundHoleBehaviour : InteractiveObjectBehaviour {

	public AudioSource 	goundHoleAudioSource;
	public AudioClip 	seedInGroundAudioClip;

	GameObject coffeeSeed;
	bool behaveIsDone = true;
	public override void Behave(){
		Engine.GetDialogBallon().Pop("D12_GROUND_HOLE_2");
	}

	public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem)
	{
		if (behaveIsDone) {
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(PlaceSeedInHole(selectedItem));
		}
	}

	IEnumerator PlaceSeedInHole (INVENTORY_ITEM selectedItem) {
		if(selectedItem == INVENTORY_ITEM.COFFEE_SEED){
            goundHoleAudioSource.clip = seedInGroundAudioClip;
            goundHoleAudioSource.Play();

			// The seed object is found by its clone name, so it must exist in the scene. It is
			// hidden while it is reparented and reset, then shown.
			coffeeSeed = GameObject.Find("coffee-seed(Clone)");
			coffeeSeed.GetComponent<MeshRenderer>().enabled = false;
			// This needs at least one child; the seed sits at that child's origin.
			coffeeSeed.transform.parent = transform.GetChild(0);
			coffeeSeed.transform.localPosition = Vector3.zero;
			coffeeSeed.transform.localRotation = Quaternion.identity;
			coffeeSeed.GetComponent<Collider>().enabled = true;
			coffeeSeed.GetComponent<MeshRenderer>().enabled = true;

			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_COFFEE_SEED_IN_GROUND);
			Engine.GetInventory().RemoveItem(selectedItem);

			IOManager.SaveGame();
		}
		// Nothing is awaited before this point, so the guard and touch are released in the same
		// frame the coroutine starts.
		behaveIsDone = true;
		Engine.SetTouchEnabled(true);
		yield return null;

	}
}
