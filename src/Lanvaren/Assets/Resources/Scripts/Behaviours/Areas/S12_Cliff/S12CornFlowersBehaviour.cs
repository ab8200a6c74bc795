/*
 * Harvests all the corn flowers as one item. Behave blocks touch and starts TakeCorns, which hides
 * every flower, adds corn to the inventory, sets the taken flag, saves and re-enables touch.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12CornFlowersBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12CornFlowersBehaviour : InteractiveObjectBehaviour
{
	public AudioClip takeCornsAudioClip;

	private bool behaveIsDone = true;

	// ========================================================================== //

	public override void Behave ()
	{
		if (behaveIsDone)
		{
			Engine.SetTouchEnabled(false);

			behaveIsDone = false;
			StartCoroutine(TakeCorns());
		}
	}

	private IEnumerator TakeCorns()
	{
		// Finds the flowers by the names S12CornSeedsBehaviour gives them, "corn flower 0" to
		// "corn flower 8". Each flower loses its collider and has its first child's first child
		// deactivated.
		for (int i = 0; i < 9; i++)
		{
			GameObject c = GameObject.Find("corn flower "+i);
			c.transform.GetChild(0).GetComponent<Collider>().enabled = false;
			c.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		}

		WELVEREX_SoundFxManager.PlaySoundFx(takeCornsAudioClip);

		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.CORNS));

		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_CORN_FLOWER_TAKEN);
		
		IOManager.SaveGame();

		behaveIsDone = true;

		Engine.SetTouchEnabled(true);
	}
}
