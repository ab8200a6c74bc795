/*
 * Shows the crystals loaded into the engine and accepts crystal items from the inventory. Four
 * renderers stand for three loads: load 1 lights renderers 0 and 1, load 2 lights renderer 2, and
 * load 3 lights renderer 3. Each load moves the meter to a quarter, half or full. Start rebuilds
 * the display from the USED flags while the engine is stopped, shows all four when it runs with no
 * stop pending, and shows none otherwise. A plain tap only cycles the gate.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S13-Smokestack/Engine Puzzle/S13EngineCrystalSupplyBehaviour")]
public class S13EngineCrystalSupplyBehaviour : InteractiveObjectBehaviour 
{
		#region public_properties
		public MeshRenderer[] crystals;
		public S13EngineMeterBehaviour meterBehaviour;
		public AudioSource crystalsAudioSource;
		#endregion

		#region private_properties
		private bool behaveIsDone = true;
		#endregion

		#region private_methods
		private void Start ()
		{
				// All four start hidden, and the branches below turn back on only what the saved
				// state shows.
				crystals [0].enabled = false;
				crystals [1].enabled = false;
				crystals [2].enabled = false;
				crystals [3].enabled = false;	

				if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_STOPED)) {
						if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_1_USED)) {
								crystals [0].enabled = true;
								crystals [1].enabled = true;
						}
						if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_2_USED)) {
								crystals [2].enabled = true;
						}
						if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_3_USED)) {
								crystals [3].enabled = true;
						}
				} else if (!Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_ENGINE_TO_BE_STOPED)) {
						crystals [0].enabled = true;
						crystals [1].enabled = true;
						crystals [2].enabled = true;
						crystals [3].enabled = true;
				}
		}

		public override void Behave ()
		{
				if (behaveIsDone) {
						behaveIsDone = false;
						StartCoroutine (SequentialBehave ());
				}
		}

		/// <summary>
		/// A plain tap has no effect; the coroutine only restores the gate.
		/// </summary>
		private IEnumerator SequentialBehave ()
		{
				behaveIsDone = true;
				yield return null;
		}

		public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem)
		{
				if (behaveIsDone) {
						// Any of the three crystal items is accepted. Other items are ignored
						// without touching the gate or touch input.
						if (selectedItem == INVENTORY_ITEM.CRYSTALS_1 || selectedItem == INVENTORY_ITEM.CRYSTALS_2 || selectedItem == INVENTORY_ITEM.CRYSTALS_3) {
								Engine.SetTouchEnabled (false);
								behaveIsDone = false;
								StartCoroutine (AddCrystals (selectedItem));
						}
				}
		}

		/// <summary>
		/// The slot filled does not depend on which crystal item is used. Slots are checked 1, 2,
		/// 3, and the first with its TAKEN flag set and USED flag clear is filled. For example,
		/// with slot 1 used and slots 2 and 3 taken, using CRYSTALS_3 fills slot 2 and removes
		/// CRYSTALS_3.
		/// </summary>
		private IEnumerator AddCrystals (INVENTORY_ITEM crystalItem)
		{
				if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_1_TAKEN) && !Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_1_USED)) {
						// Pitch rises with each slot, 1.00, 1.05 and 1.10, so successive loads
						// sound ascending.
						crystalsAudioSource.pitch = 1.00f;
						crystalsAudioSource.Play ();
						Engine.GetInventory ().RemoveItem (crystalItem);
						Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_CRYSTALS_1_USED);
						crystals [0].enabled = true;
						crystals [1].enabled = true;
						//Mueve la aguja al primer cuarto
						meterBehaviour.ChangeMeterToQuarter ();
						IOManager.SaveGame ();
				} else if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_2_TAKEN) && !Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_2_USED)) {
						crystalsAudioSource.pitch = 1.05f;
						crystalsAudioSource.Play ();
						Engine.GetInventory ().RemoveItem (crystalItem);
						Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_CRYSTALS_2_USED);
						crystals [2].enabled = true;
						//Mueve la aguja a la mitad
						meterBehaviour.ChangeMeterToHalf ();
						IOManager.SaveGame ();
				} else if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_3_TAKEN) && !Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_CRYSTALS_3_USED)) {
						crystalsAudioSource.pitch = 1.10f;
						crystalsAudioSource.Play ();
						Engine.GetInventory ().RemoveItem (crystalItem);
						Engine.GetGameObjectsState ().SetState (FLAG_STATE_ID.S13_CRYSTALS_3_USED);
						crystals [3].enabled = true;
						//Mueve la aguja a la maxima potencia
						meterBehaviour.ChangeMeterToFull ();
						IOManager.SaveGame ();
				}

				// When no slot qualifies, nothing changes except that touch and the gate are
				// restored.
				Engine.SetTouchEnabled (true);
				behaveIsDone = true;
				yield return null;
		}
		#endregion
}
