/*
 * Lowers the water surface when another script asks it to drain, and plays an exit cinematic that
 * returns to the cliff when the water is touched. Behave runs at most once per instance, because
 * behaveIsDone is cleared here and never set back to true.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S14-UNDERWATER/S14WaterBehaviour")]
public class S14WaterBehaviour : InteractiveObjectBehaviour
{
    #region Private Vars
	// Cinematic camera
	public CinematicCameraController cccExit;
	// Audio
	public AudioSource waterAudio;
	// Bubbles comportment	
	public S14BubblesBehaviour bubblesBehaviour;
	// Lerp anim
	public TransformLerpAnimation waterLerpAnim;
	// Target location
	public Transform waterDrainTargetLocation;
	// Do once the interaction
	private bool behaveIsDone = true;

    #endregion

	#region Public
	public override void Behave()
	{
		if(behaveIsDone == true)
		{
			Engine.SetTouchEnabled(false);
			behaveIsDone = false;
			StartCoroutine(Exit());
		}
	}

	public void Drain()
	{
		// Lerp
		waterLerpAnim.Lerp(waterDrainTargetLocation, 12f);
	}
	#endregion

	#region Implementation
	// Coroutine 
	private System.Collections.IEnumerator Exit()
	{
		// Background music
		WELVEREX_MusicManager.PlayBackgroundMusic();

		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccExit);
		// The scene change starts one second before the cinematic ends, so a 5 s cinematic
		// switches scenes at 4 s.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration() - 1f);
		waterAudio.Stop();
		Engine.GetSceneManager().ChangeScene(SCENE.CLIFF, LOCATION.DEFAULT_LOCATION, true);
		yield return null;
	}
	#endregion
}
