/*
 * On load, snaps the water mesh to the last frame of its fill animation and shows it when
 * S13_WATER_SUPPLY is saved as set; otherwise hides it. This matches the state AddWater leaves
 * behind.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S13-Smokestack/Coffee Puzzle/S13WaterSupplyInitBehaviour")]
public class S13WaterSupplyInitBehaviour : MonoBehaviour 
{
		#region private_methods
		private void Start ()
		{
				if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_WATER_SUPPLY)) {
						AnimationManager.SetAnimationToEndFrame (gameObject, "coffee-machine-water");
						GetComponent<MeshRenderer> ().enabled = true;
				} else {
						GetComponent<MeshRenderer> ().enabled = false;
				}
		}

		#endregion
}
