/*
 * Places the coffee seed from saved flags at startup and lets the player pick it up. Start puts
 * the seed under the ground hole point if it is in the ground, disables its collider if it was
 * taken, and otherwise puts it under the ant point. Behave checks the same flags. TakeSeed adds
 * the seed to the inventory, records the taken flag and saves.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12CoffeeSeedBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12CoffeeSeedBehaviour : InteractiveObjectBehaviour
{
	private static string antParentObject = "Ant Parenting Point";
	private static string groundHoleParentObject = "Ground Hole Parenting Point";

	public AudioClip takeSeedAudioClip;

	/// <summary>
	/// Blocks a second pickup while TakeSeed runs: it is set false before the coroutine starts and
	/// back to true at the coroutine's end.
	/// </summary>
	private bool behaveIsDone = true;

	// ========================================================================== //

	private void Start ()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_COFFEE_SEED_IN_GROUND))
		{
			transform.parent = GameObject.Find(groundHoleParentObject).transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;

			GetComponent<Collider>().enabled = true;
		}
		else
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_COFFEE_SEED_TAKEN))
		{
			GetComponent<Collider>().enabled = false;
		}
		else
		{
			transform.parent = GameObject.Find(antParentObject).transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;

			GetComponent<Collider>().enabled = true;
		}
	}

	public override void Behave ()
	{
		if (behaveIsDone)
		{
			// The in-ground check comes first, so a seed in the ground only shows a dialog line,
			// even when the taken flag is also set.
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_COFFEE_SEED_IN_GROUND))
			{
				Engine.GetDialogBallon().Pop("D12_GROUND_HOLE_1");
			}
			else
			if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_COFFEE_SEED_TAKEN) == false)
			{
				Engine.SetTouchEnabled(false);

				behaveIsDone = false;
				StartCoroutine(TakeSeed());
			}
		}
	}

	private IEnumerator TakeSeed ()
	{
		if (GetComponent<MeshRenderer>() != null)
		{
			GetComponent<MeshRenderer>().enabled = false;
		}

		WELVEREX_SoundFxManager.PlaySoundFx(takeSeedAudioClip);

		// Waits the number of seconds AddItem returns before the achievement, flag and save steps
		// run.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.COFFEE_SEED));
		WELVEREX_AchievementManager.ReportAchievementProgress(ACHIEVEMENT_ID.COFFEE_BEAN);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_COFFEE_SEED_TAKEN);

		transform.parent = null;
		transform.position = Vector3.zero;
		transform.localRotation = Quaternion.identity;

		GetComponent<Collider>().enabled = false;
		
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);

		behaveIsDone = true;
	}
}
