/*
 * Accepts coffee into the machine hopper. A plain tap only shows a dialog. A single COFFEE_SEED is
 * rejected back to the inventory with a dialog. COFFEE_SEEDS is consumed, reveals the seed meshes
 * found by name, and sets the supply flags that S13CoffeeLeverBehaviour checks.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/Coffee Puzzle/S13CoffeeSupplyBehaviour")]
public class S13CoffeeSupplyBehaviour : InteractiveObjectBehaviour 
{
		#region public_properties
		public AudioSource coffeSupplyAudioSource;
		#endregion

		#region private_properties
		private bool behaveIsDone = true;
		#endregion

		#region public_methods
		public override void Behave ()
		{
				Engine.GetDialogBallon ().Pop ("D13_MACHINE_COFFEE_SUPPLY_1");
		}

		public override void InventoryItemInteractionBehave (INVENTORY_ITEM item)
		{
				// Other items fall through the switch and leave the gate untouched.
				if (behaveIsDone) {
						switch (item) {
						case INVENTORY_ITEM.COFFEE_SEED:
								behaveIsDone = false;
								StartCoroutine (RejectCoffeeBean ());
								break;
						case INVENTORY_ITEM.COFFEE_SEEDS:
								behaveIsDone = false;
								StartCoroutine (AddCoffeeSeeds ());
								break;  
						}
				}
		}
		#endregion

		#region private_methods
		private IEnumerator RejectCoffeeBean ()
		{
				Engine.GetDialogBallon ().Pop ("D13_MACHINE_COFFEE_SUPPLY_2");
				// The gate reopens only after the inventory's reject coroutine finishes.
				yield return StartCoroutine (Engine.GetInventory ().RejectSelectedItem ());
				behaveIsDone = true;
		}
		private IEnumerator AddCoffeeSeeds ()
		{
				coffeSupplyAudioSource.Play ();
				Engine.GetInventory ().RemoveItem (INVENTORY_ITEM.COFFEE_SEEDS);
				// Found by its instantiated name. Each child mesh is switched on, matching what
				// S13CoffeeSeedsBehaviour restores on load.
				GameObject coffeeSeeds = GameObject.Find ("coffee-seeds(Clone)");
				for (int i = 0; i < coffeeSeeds.transform.childCount; i++) {
						coffeeSeeds.transform.GetChild (i).GetComponent<MeshRenderer> ().enabled = true;
				}
				// Both the hint and supply flags are set before saving.
				Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_COFFEE_SUPPLY_HINT);
				Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_COFFEE_SUPPLY);
				IOManager.SaveGame ();
				Engine.SetTouchEnabled (true);
				yield return null;
		}
		#endregion
}
