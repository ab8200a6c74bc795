/*
 * Closes the cable car conversation by switching back to the player camera, then either starts a
 * ride or simply returns control, depending on which destination flag is set.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26CableCarConversationExitBehaviour")]
public class S26CableCarConversationExitBehaviour : InteractiveObjectBehaviour
{
	public Camera conversationCamera;
	public S26CableCarBehaviour cableCarBehaviour;

	public override void Behave()
	{
		conversationCamera.enabled = false;
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		// The village flag is checked first, so if both destination flags are set the ride goes to
		// the village.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CABLE_CAR_VILLAGE_DESTINATION)){
			cableCarBehaviour.GoToVillage();
			return;
		}
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CABLE_CAR_MOUNTAIN_VALLEY_DESTINATION))
		{
			cableCarBehaviour.GoToMountainValley();
			return;
		}

			ExitConversation();

	}

	private void ExitConversation()
	{
		conversationCamera.enabled = false;
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(true);
	}
}
