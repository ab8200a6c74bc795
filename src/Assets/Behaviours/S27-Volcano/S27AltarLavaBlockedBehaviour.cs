using UnityEngine;
using System.Collections;

/// ----------------------------------------------
/// <summary> Lava-blocked altar path behaviour. </summary>
/// ----------------------------------------------
[AddComponentMenu("Behaviours/S27-Volcano/S27AltarLavaBlockedBehaviour")]
public class S27AltarLavaBlockedBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccLavafall;
	public CharacterMotionController pathLavafall;
	
	/// <summary>
	/// This field is not saved, so it is false again on every scene load and the approach cinematic
	/// replays on the first touch.
	/// </summary>
	bool haveBeenNearLavafall;

	
	/// ----------------------------------------------
	void Start() {
		// If S23_VOLCANO_HEART_FROZEN is true, disable lavafall
		if (Engine.GetGameObjectsState().GetState (FLAG_STATE_ID.S23_VOLCANO_HEART_FROZEN)) {
			// Once the heart is frozen the lavafall no longer blocks, so its collider is switched
			// off from the start.
			GetComponent<Collider>().enabled = false;
		}
	}
	
	/// ----------------------------------------------
	/// <summary> Behave this instance. </summary>
	/// ----------------------------------------------
	public override void Behave() {		
		// The first touch plays the approach; later touches only show the blocked dialogue. While
		// the cinematic runs, only the disabled touch prevents re-entry.
		if (haveBeenNearLavafall) {
			Engine.GetDialogBallon().Pop("D27_ALTAR_LAVAFALL_BLOCKED");	
		} else {
			Engine.SetTouchEnabled(false);
			StartCoroutine(GoNearLavafall());
		}
	}

	/// ----------------------------------------------
	/// <summary> Goes near lavafall and pauses the geme for the first time. </summary>
	/// ----------------------------------------------
	IEnumerator GoNearLavafall (){
		// Run animated GUI
		Engine.GetCameraManager().CinematicMaskOpen();
		
		// Fade out
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		
		// Cinematic position
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccLavafall.cameraLocations[0].location));
		
		// Run cinematic
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccLavafall);
		
		// Move character to a path
		float duration = Engine.GetCharacterMotor().Move(pathLavafall);
		
		// One frame passes after the move starts, before the fade-in begins.
		yield return new WaitForEndOfFrame();
		
		// Fade In
		Engine.GetCameraManager().FadeOutBlack();	


		// Move returns the path duration, so the dialogue appears when the character arrives.
		yield return new WaitForSeconds(duration);
		
		Engine.GetDialogBallon().Pop("D27_GO_NEAR_LAVAFALL", false);	

		yield return new WaitForSeconds( 4f );

		// The balloon is hidden explicitly after 4 seconds.
		Engine.GetDialogBallon().Hide();

		// This is set only after the whole sequence, so a touch during it cannot reach the
		// dialogue branch.
		haveBeenNearLavafall = true;

		// Enable touch
		Engine.SetTouchEnabled(true);
		
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
