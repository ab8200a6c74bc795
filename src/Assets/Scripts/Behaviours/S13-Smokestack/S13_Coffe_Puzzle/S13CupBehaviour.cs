/*
 * Manages the cup on the coffee machine rack. Start hides the cup, liquid and collider. It then
 * shows the cup and collider when the empty-cup flag is set, and the liquid too when coffee is
 * done and the full cup has not been taken. A tap hides all three and, if a cup was placed, adds a
 * coffee cup or an empty cup to the inventory and saves. Touch stays locked for the whole
 * sequence.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu ("Behaviours/S13-Smokestack/Coffee Puzzle/S13CupBehaviour")]
[RequireComponent (typeof(InteractiveObject))]
public class S13CupBehaviour : InteractiveObjectBehaviour
{
	public GameObject cup;
	public GameObject liquid;
	public AudioClip takeCupAudioClip;
	private bool behaveIsDone = true;

	private void Start ()
	{
		cup.GetComponent<MeshRenderer> ().enabled = false;
		liquid.GetComponent<MeshRenderer> ().enabled = false;
		cup.GetComponent<Collider> ().enabled = false;

		if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY)) 
		{
			cup.GetComponent<MeshRenderer> ().enabled = true;
			cup.GetComponent<Collider> ().enabled = true;

			if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_DONE) && !Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_CUP_TAKEN_COFFEE)) 
			{
				liquid.GetComponent<MeshRenderer> ().enabled = true;
			}
		}
	}

	public override void Behave ()
	{
		if (behaveIsDone)
		{
			Engine.SetTouchEnabled (false);
			behaveIsDone = false;
			StartCoroutine (SequentialBehave ());
		}
	}

	private IEnumerator SequentialBehave ()
	{
		cup.GetComponent<MeshRenderer> ().enabled = false;
		liquid.GetComponent<MeshRenderer> ().enabled = false;
		cup.GetComponent<Collider> ().enabled = false;

		if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY)) 
		{
			// A full cup is given only when coffee is done and S12_BUSH_AWAKEN is clear. Otherwise
			// the player gets an empty cup back, even after brewing.
			if (Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S13_COFFEE_DONE) && !Engine.GetGameObjectsState ().GetState (FLAG_STATE_ID.S12_BUSH_AWAKEN)) 
			{
				WELVEREX_SoundFxManager.PlaySoundFx (takeCupAudioClip);
				// AddItem's return value is used as the wait in seconds, so the flags change only
				// after it elapses.
				yield return new WaitForSeconds (Engine.GetInventory ().AddItem (INVENTORY_ITEM.CUP_COFFEE));
				Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_COFFEE_CUP_TAKEN_COFFEE);
                // Clearing the placed flags makes Start show an empty rack on the next load.
                Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_COFFEE);
				Engine.GetGameObjectsState ().UnsetState (FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY);
			} 
			else 
			{
				WELVEREX_SoundFxManager.PlaySoundFx (takeCupAudioClip);
				yield return new WaitForSeconds (Engine.GetInventory ().AddItem (INVENTORY_ITEM.CUP_EMPTY));
				Engine.GetGameObjectsState ().UnsetState (FLAG_STATE_ID.S13_COFFEE_CUP_PLACED_EMPTY);
			}
			IOManager.SaveGame ();
		}

		// Also reached when no cup was placed, so a tap on an empty rack only hides the meshes and
		// releases touch.
		Engine.SetTouchEnabled (true);
		behaveIsDone = true;
		yield return null;
	}
}
