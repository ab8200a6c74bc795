/*
 * Accepts water into the coffee machine. A water cup is taken, an empty cup is returned, and the
 * water mesh animates; this sets S13_WATER_SUPPLY for the lever. A water cup offered when the
 * supply is already set, or a coffee cup, is rejected with a dialog. A plain tap only shows a
 * dialog.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/Coffee Puzzle/S13WaterSupplyBehaviour")]
public class S13WaterSupplyBehaviour : InteractiveObjectBehaviour 
{
		#region public_properties
		public AudioSource waterSupplyAudioSource;
		public GameObject water;
		#endregion

		#region private_properties
		private bool behaveIsDone = true;
		#endregion

		#region public_methods
		public override void Behave ()
		{
				Engine.GetDialogBallon ().Pop ("D13_MACHINE_WATER_SUPPLY_1");
		}

		public override void InventoryItemInteractionBehave (INVENTORY_ITEM item)
		{
				if (behaveIsDone) {
						switch (item) {
						case INVENTORY_ITEM.CUP_WATER:
								// Rejection does not close the gate first. RejectCup still sets it
								// to true when done.
								if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_WATER_SUPPLY)) {
										StartCoroutine (RejectCup (item));
								} else {
										behaveIsDone = false;
										Engine.SetTouchEnabled (false);
										StartCoroutine (AddWater ());
								}
								break;
						case INVENTORY_ITEM.CUP_COFFEE:
								StartCoroutine (RejectCup (item));
								break;
						}
				}
		}

		#endregion

		#region private_methods
		/// <summary>
		/// The dialog appears only after the reject animation finishes, with a different line for
		/// CUP_COFFEE and CUP_WATER.
		/// </summary>
		private IEnumerator RejectCup (INVENTORY_ITEM invItem)
		{
				yield return StartCoroutine (Engine.GetInventory ().RejectSelectedItem ());
				if (invItem == INVENTORY_ITEM.CUP_COFFEE) {
						Engine.GetDialogBallon ().Pop ("D13_COFFEE_CUP_RACK_2");
				}
				if (invItem == INVENTORY_ITEM.CUP_WATER) {
						Engine.GetDialogBallon ().Pop ("D13_MACHINE_WATER_SUPPLY_2");
				}
				behaveIsDone = true;
		}

		private IEnumerator AddWater ()
		{
				// Flags are set before the item swap, while saving waits until the water animation
				// has played.
				Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_WATER_SUPPLY_HINT);
				Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_WATER_SUPPLY);
				Engine.GetInventory ().RemoveItem (INVENTORY_ITEM.CUP_WATER);
				yield return new WaitForSeconds (Engine.GetInventory ().AddItem (INVENTORY_ITEM.CUP_EMPTY));
				// Touch returns once the empty cup is added, before the water animation.
				// behaveIsDone stays false until the animation ends.
				Engine.SetTouchEnabled (true);
				water.GetComponent<MeshRenderer> ().enabled = true;
				waterSupplyAudioSource.Play ();
				AnimationManager.PlayAnimation (water, "coffee-machine-water");
				yield return new WaitForSeconds (water.GetComponent<Animation> () ["coffee-machine-water"].length);
				IOManager.SaveGame ();
				yield return null;
				behaveIsDone = true;
		}
		#endregion
}
