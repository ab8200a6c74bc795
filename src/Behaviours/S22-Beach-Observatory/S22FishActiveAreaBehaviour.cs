/*
 * Casts a ray from the player camera every frame, and on the first hit within 10 units on a
 * FISH_ACTIVE_AREA object it starts each yellow fish's Show coroutine, plus the cave fish once the
 * bubble puzzle flag is set.
 */
using UnityEngine;

public class S22FishActiveAreaBehaviour : MonoBehaviour 
{
	public S22YellowFishBehaviour[] yellowFishBehaviour;
	public S22YellowFishBehaviour caveFishBehaviour;

	private RaycastHit hit;

	/// <summary>
	/// ShowFishes clears this, so Update stops raycasting after the first reveal.
	/// </summary>
	private bool behaveIsDone = true;

	void Update () 
	{
		if(behaveIsDone)
		{
			if (Physics.Raycast (Engine.GetPlayerCamera().transform.position, Engine.GetPlayerCamera().transform.forward, out hit, 10f)) 
			{
				InteractiveObject interactive = hit.transform.GetComponent<InteractiveObject>();
				if (interactive != null && interactive.ContainsTag("FISH_ACTIVE_AREA"))
				{
					ShowFishes();
				}
			}
		}
	}

	public void ShowFishes()
	{
		for (int i = 0; i < yellowFishBehaviour.Length; i++)
		{
			// This runs inside the loop, so with an empty array the collider stays enabled.
			GetComponent<Collider>().enabled = false;
			StartCoroutine(yellowFishBehaviour[i].Show());
		}
		
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_BUBBLE_PUZZLE_DONE))
		{
			StartCoroutine(caveFishBehaviour.Show());
		}

		behaveIsDone = false;
	}
}
