/*
 * Handles the market pot where the hamster is fed. The pot's collider is usable only between the
 * hamster intro and feeding. Giving it cheese plays the feeding cinematic and records
 * S21_CHEESE_GIVEN_TO_HAMSTER, after which S21HamsterBehaviour lets the player take the hamster.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S21-Village/S21HamsterPotHoleBehaviour")]
public class S21HamsterPotHoleBehaviour : InteractiveObjectBehaviour
{
	public MeshRenderer			cheeseMeshRenderer;
	public S21HamsterBehaviour 	hamsterBehaviour;
	public CinematicCameraController cccFeedHamster;

	#region Unity Callbacks

	void Start()
	{
		// Both start off and the flags below turn them on; the cheese stays visible from feeding
		// until the hamster is trapped.
		cheeseMeshRenderer.enabled = false;
		GetComponent<Collider>().enabled = false;

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_INTRO_DONE) &&
		   !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_GIVEN_TO_HAMSTER))
		{
			GetComponent<Collider>().enabled = true;
		}

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_GIVEN_TO_HAMSTER) &&
		   !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_TRAPPED))
		{
			cheeseMeshRenderer.enabled = true;
		}
	}

	#endregion

	#region InteractiveObject Behaviour

	public override void Behave()
	{
		Engine.GetDialogBallon().Pop("D21_HAMSTER_POT");
	}

	public override void InventoryItemInteractionBehave(INVENTORY_ITEM selectedItem)
	{
		// Only cheese is accepted; anything else is sent back.
		if(selectedItem == INVENTORY_ITEM.CHEESE)
		{
			StartCoroutine(FeedHamster());
		}
		else
		{
			StartCoroutine(Engine.GetInventory().RejectSelectedItem());
		}
	}

	private IEnumerator FeedHamster()
	{
		Engine.SetTouchEnabled(false);
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccFeedHamster);

		Engine.GetInventory().RemoveItem(INVENTORY_ITEM.CHEESE);
		cheeseMeshRenderer.enabled = true;
		// The flag is set and saved only after the hamster has reached the cheese and started
		// eating.
		yield return StartCoroutine(hamsterBehaviour.GoToCheese());
		
		// Setting the state
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S21_CHEESE_GIVEN_TO_HAMSTER);
		IOManager.SaveGame();

		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
	#endregion

}
