/*
 * Lets the player take the coffee tree once it has bloomed. Until the bloom flag is set, Start
 * leaves the collider off and holds the bloom animation on its first frame. Behave then hides the
 * tree, adds its seeds to the inventory, sets the taken flag, saves and destroys the parent
 * object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S12-Cliff/S12CoffeeTreeBehaviour")]
[RequireComponent (typeof(InteractiveObject))]
public class S12CoffeeTreeBehaviour : InteractiveObjectBehaviour
{
	private const string COFFEE_TREE_BLOOM_ANIMATION = "coffee-tree-bloom";

	public AudioClip takeFlowerAudioClip;

	private bool behaveIsDone = true;

	// ========================================================================== //

	private void Hide ()
	{
		GetComponent<Collider>().enabled = false;
		GetComponent<MeshRenderer>().enabled = false;

		// Expects every child to have a MeshRenderer, and switches each one off along with the
		// tree's own renderer.
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).GetComponent<MeshRenderer>().enabled = false;
		}
	}



	private void Start ()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S12_COFFEE_TREE_BLOOMED))
		{
			GetComponent<Collider>().enabled = true;
		}
		else
		{
			GetComponent<Collider>().enabled = false;
			AnimationManager.SetAnimationToFirstFrame(gameObject, COFFEE_TREE_BLOOM_ANIMATION);
		}
	}
	
	public override void Behave ()
	{
		if (behaveIsDone)
		{
			Engine.SetTouchEnabled(false);

			behaveIsDone = false;
			StartCoroutine(TakeCoffeeTree());
		}
	}
	
	private IEnumerator TakeCoffeeTree ()
	{
		Hide();
		
		WELVEREX_SoundFxManager.PlaySoundFx(takeFlowerAudioClip);

		yield return new WaitForSeconds(Engine.GetInventory().AddItem(INVENTORY_ITEM.COFFEE_SEEDS));
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_COFFEE_TREE_TAKEN);
		
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);

		// The parent is destroyed one second later, which removes the whole tree.
		Destroy(transform.parent.gameObject, 1);
	}
}
