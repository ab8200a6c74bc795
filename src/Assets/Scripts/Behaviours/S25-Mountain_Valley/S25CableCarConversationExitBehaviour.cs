/*
 * Closes the cable car conversation and goes back to the player camera. If a destination flag is
 * set, it starts the ride to the village or the snow mountain, and the village wins when both are
 * set. Otherwise it unlocks touch. During a ride touch stays locked, and the ride coroutine runs
 * on this component.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S25-Mountain Valley/S25CableCarConversationExitBehaviour")]
public class S25CableCarConversationExitBehaviour : InteractiveObjectBehaviour
{
	public Camera conversationCamera = null;
	public S25CableCarBehaviour cableCarBehaviour = null;

	public override void Behave()
	{
		conversationCamera.enabled = false;
		Engine.SetActiveCamera(Engine.GetPlayerCamera());

        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CABLE_CAR_VILLAGE_DESTINATION))
        {
            StartCoroutine(cableCarBehaviour.GoToVillage());
            return;
        }

        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_CABLE_CAR_SNOW_MOUNTAIN_DESTINATION))
        {
            StartCoroutine(cableCarBehaviour.GoToSnowMountain());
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
