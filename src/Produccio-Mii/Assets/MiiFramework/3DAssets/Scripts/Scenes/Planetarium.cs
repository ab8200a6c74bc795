/*
 * Enters the planetarium with the player camera active, touch on, the mask closed and the game
 * saved.
 */
using UnityEngine;

public class Planetarium : InteractiveObjectBehaviour
{
	public override void Behave()
	{
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(true);

		Engine.GetCameraManager().CinematicMaskClose();
		IOManager.SaveGame();
	}
}
