/*
 * Moves the observatory into or out of planetarium mode; each instance is set to either IN or OUT.
 * Entering fades the ocean audio down, runs a camera cinematic, and fades in the observatory audio
 * and the planetarium meshes. It then sets the mode flag and locks the gameplay camera. Leaving
 * fades the meshes out before its cinematic and then clears the flag and unlocks the camera. Touch
 * input is off for each sequence.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S22-Beach-Observatory/S22PlanetariumActionBehaviour")]
public class S22PlanetariumActionBehaviour : InteractiveObjectBehaviour 
{
	public CinematicCameraController cccPlanetariumIn;
	public CinematicCameraController cccPlanetariumOut;
	public S22PlanetariumBehaviour planetarium;
	public PLANETARIUM_ACTION planetariumACTION;
	public WELVEREX_AudioLayer oceanAudioLayer;
	public WELVEREX_AudioLayer observatoryAudioLayer;

	private bool behaveIsDone = true;

	public enum PLANETARIUM_ACTION
	{
		IN = 1,
		OUT = 2
	}

	private void Start()
	{
		if(planetariumACTION == PLANETARIUM_ACTION.IN)
		{
			// Only the IN instance starts the observatory layer, so a scene that has both
			// instances starts it once.
			observatoryAudioLayer.Play(0.7f, 0f, true);
		}
	}

	public override void Behave ()
	{
		if (behaveIsDone)
		{
			// Every accepted touch clears the charged-stone flag first, even an OUT touch made
			// outside planetarium mode.
			Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_OBSERVATORY_ALTAR_STONE_CHARGED);
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;

			if(planetariumACTION == PLANETARIUM_ACTION.OUT)
			{
				// OUT acts only while the mode flag is set. Otherwise touch and the guard are
				// restored straight away.
				if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S22_PlANETARIUM_MODE))
				{
					StartCoroutine(PlanetariumModeOut());
				}
				else
				{
					Engine.SetTouchEnabled(true);
					behaveIsDone = true;
				}

			}
			else if(planetariumACTION == PLANETARIUM_ACTION.IN)
			{
				StartCoroutine(PlanetariumModeIn());
			}
		}
	}

	/// <summary>
	/// Empty override, so using an inventory item on this object does nothing.
	/// </summary>
	public override void InventoryItemInteractionBehave (INVENTORY_ITEM selectedItem)
	{
	}

	private IEnumerator PlanetariumModeIn ()
	{
		oceanAudioLayer.FadeTo(0.2f, 3f);
		
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccPlanetariumIn);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		
		observatoryAudioLayer.FadeIn(3f);
		
		planetarium.gameObject.SetActive(true);
		yield return new WaitForSeconds(planetarium.ShowPlanetarium());
		
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S22_PlANETARIUM_MODE);
		Engine.LockGameplayCamera();

		Engine.SetTouchEnabled (true);
		behaveIsDone = true;
		Engine.GetCameraManager().CinematicMaskClose();
	}

	private IEnumerator PlanetariumModeOut ()
	{

		oceanAudioLayer.FadeTo(1f, 3f);
		observatoryAudioLayer.FadeOut(3f);
		
		Engine.GetCameraManager().CinematicMaskOpen();
		
		yield return new WaitForSeconds(planetarium.HidePlanetarium());
		planetarium.gameObject.SetActive(false);
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccPlanetariumOut);
		
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S22_PlANETARIUM_MODE);
		Engine.UnlockGameplayCamera();
		
		Engine.SetTouchEnabled(true);
		behaveIsDone = true;
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
