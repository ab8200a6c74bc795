using UnityEngine;

[AddComponentMenu("Behaviours/S14-UNDERWATER/S14ShiphonBehaviour")]
public class S14ShiphonBehaviour : InteractiveObjectBehaviour
{

	#region Private Vars

	// Stoppermovement
	private const float stopperMoveDuration = 1f;
	// Stopper lerp anim
	public TransformLerpAnimation stopperLerpAnim;
	// Stopper closed location
	public Transform stopperClosedLocation;
	// Stoper open location
	public Transform stopperOpenedLocation;
	// Bubbles ps
	public ParticleSystem[] bubblesPS;
	// Water script
	public S14WaterBehaviour waterBehaviour;
	// Cinematic camera
	public CinematicCameraController cccDrain;

	#endregion

	#region Public interface

	private void Start()
	{
		if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED))
		{
			// Locate at opened location instantaneously
			stopperLerpAnim.Locate(stopperOpenedLocation);
		}
		else
		{
			// Locate at closed location instantaneously
			stopperLerpAnim.Locate(stopperClosedLocation);
		}
	}

	public float OpenStopper()
	{
		// lerp
		stopperLerpAnim.Lerp(stopperOpenedLocation, stopperMoveDuration);
		// anim length
		return stopperMoveDuration;
	}

	public float CloseStopper()
	{
		// lerp
		stopperLerpAnim.Lerp(stopperClosedLocation, stopperMoveDuration);
		// anim length
		return stopperMoveDuration;
	}

	public System.Collections.IEnumerator DrainPond()
	{
		// Cinematic open
		Engine.GetCameraManager().CinematicMaskOpen();
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccDrain.cameraLocations[0].location));
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOut());
		// Camera animation start
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccDrain);
		// stopper open
		OpenStopper();
		// Particle system
		foreach(ParticleSystem ps in bubblesPS)
		{
			ps.Play();
		}
		// wait open
		yield return new WaitForSeconds(stopperMoveDuration);
		// Empty
		waterBehaviour.Drain();
		// wait ccc
		yield return new WaitForSeconds(cccDrain.duration);
		// Set flags
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S13_POND_STOPPER_LEVER_OPENED);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_POND_EMPTY);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S12_POND_DIRTY);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S14_DRAIN_POND_CINEMATIC_MODE);
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_POND_WATER_EMPTY_HINT);
		// solve the cliff puzzle
		Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S12_EMPTY_POND_CINEMATIC_STATE);
		// Go back to the cliff
		WELVEREX_MusicManager.PlayBackgroundMusic();
		Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, true);
	}

	#endregion
}
