/*
 * Handles taps on the ground and the use of items on it. On LEVEL_1, while the worm has not been
 * taken, a tap makes the worm pop. Using the water cup runs the water behaviour's emptying
 * routine. Both paths share behaveIsDone as a busy guard and turn off touch input while they run.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12GroundBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S12GroundBehaviour : InteractiveObjectBehaviour
{
	public S12WormBehaviour wormBehaviour;
	public S12WaterBehaviour waterBehaviour;
	private float wormPopDuration;
	private bool behaveIsDone = true;

	public override void Behave ()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_WORM_TAKEN) == false && LevelManager.CurrentLevel == LEVEL.LEVEL_1)
		{
			if (wormBehaviour == null)
			{
				// If no worm reference was assigned, it is found by object name on the first
				// qualifying tap.
				wormBehaviour = GameObject.Find("Worm Body").GetComponent<S12WormBehaviour>();
			}

			if (behaveIsDone)
			{
				Engine.SetTouchEnabled(false);

				behaveIsDone = false;
				StartCoroutine(SequentialBehave());
			}
		}
	}

	private IEnumerator SequentialBehave ()
	{
		wormPopDuration = wormBehaviour.WormPop();
		// Touch comes back halfway through the pop, but the guard stays set until the full
		// duration ends, so taps in the second half are ignored. For a 1.2 s pop, touch returns at
		// 0.6 s and the guard clears at 1.2 s.
		yield return new WaitForSeconds(wormPopDuration / 2);

		Engine.SetTouchEnabled(true);

		yield return new WaitForSeconds(wormPopDuration / 2);

		behaveIsDone = true;
	}

	public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem)
	{
		if (behaveIsDone && selectedItem == INVENTORY_ITEM.CUP_WATER)
		{
			Engine.SetTouchEnabled(false);

			behaveIsDone = false;
			StartCoroutine(EmptyCupOfWater());
		}
	}

	private IEnumerator EmptyCupOfWater ()
	{
		// The guard and touch input are restored only after the water routine has fully finished.
		yield return StartCoroutine(waterBehaviour.EmptyCupOfWater());

		behaveIsDone = true;

		Engine.SetTouchEnabled(true);
	}
}
