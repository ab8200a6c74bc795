/*
 * Shows the cave water mesh when the player enters and hides it on exit. On entry, until the
 * bubble puzzle is done, the fish appears after four seconds; on exit the fish plays its jump.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22CaveBehaviour")]
public class S22CaveBehaviour : InteractiveObjectBehaviour 
{
	public bool enterCave;
	public S22YellowFishBehaviour fishBehaviour;
	public WaterOptimisation caveWaterOptimisation;

	public override void Behave ()
	{
		if (enterCave) 
		{
			caveWaterOptimisation.ShowMeshRenderer ();

			if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE))
			{
				StartCoroutine (ShowFish ());
			}
		} 
		else 
		{
			caveWaterOptimisation.HideMeshRenderer ();

			fishBehaviour.JumpAndStay ();
		}
	}

	private IEnumerator ShowFish()
	{
		yield return new WaitForSeconds (4f);

		StartCoroutine (fishBehaviour.Show ());
	}
}
