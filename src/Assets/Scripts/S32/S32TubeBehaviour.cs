/*
 * Lets the player take the metallic tube. The object is hidden on load if the flag is already set.
 * Taking it hides it, waits for the inventory add, then records and saves.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// S32_Desert_Ruins. Take metalic tube.
/// </summary>
[AddComponentMenu("Behaviours/S32-Desert Ruins/S32TubeBehaviour")]
public class S32TubeBehaviour : InteractiveObjectBehaviour
{
	public AudioClip takeTubeAudioClip;

	private MeshRenderer tubeMeshRenderer;
	private Collider tubeCollider;
	
	void Start ()
	{
		// The components are cached here because TakeTube toggles them after Start has run.
		tubeMeshRenderer = GetComponent<MeshRenderer>();
		tubeCollider = GetComponent<Collider>();
		
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S32_TUBE_TAKEN))
		{
			tubeMeshRenderer.enabled = false;
			tubeCollider.enabled = false;
		}
	}
	
	public override void Behave()
	{
		Engine.SetTouchEnabled(false);
		StartCoroutine(TakeTube());
	}

    private IEnumerator TakeTube()
    {
		tubeMeshRenderer.enabled = false;
		tubeCollider.enabled = false;
		WELVEREX_SoundFxManager.PlaySoundFx(takeTubeAudioClip, 0.80f);
		// AddItem's returned duration is the wait, so touch stays off until the inventory
		// animation ends.
		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.TUBE));
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S32_TUBE_TAKEN);
		IOManager.SaveGame();
		Engine.SetTouchEnabled(true);
	}
}
