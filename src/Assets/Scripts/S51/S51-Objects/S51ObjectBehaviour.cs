/*
 * An interactive mind-palace object that, when activated, disables touch, aims the general
 * cinematic camera's first location at its own horizontal position, starts that animation and
 * passes itself to the mind palace logic for evaluation. Its meshes start hidden unless it is the
 * MENIR object, and can fade partway in, fade out, or brighten then fade out.
 */
using UnityEngine;
using WELVEREX.MindPalace;
using System.Collections;

[AddComponentMenu ("Behaviours/S51-Mind Palace/S51ObjectBehaviour")]
public class S51ObjectBehaviour : InteractiveObjectBehaviour {

	public DREAM_OBJECT dreamObject;
	public S51MindPalaceLogic mindPalaceLogic;
	public CinematicCameraController cccGeneral;
	private readonly float ALPHA_TARGET_MIN = 0.2509804F;
	private readonly float ALPHA_TARGET_MAX = 0.7058824F;
	private readonly float TRAVEL_DURATION = 3f;

	public FadeMeshFX[] fadeMeshFx;
	
	void Start(){
		if(dreamObject != DREAM_OBJECT.MENIR){
			foreach(FadeMeshFX fade in fadeMeshFx){
				if(fade != null) fade.HideInstantly();
			}
		}
	}

	public override void Behave(){
		Engine.SetTouchEnabled(false);
		TravelToObject();
	}

	private void TravelToObject() {
		// Keeps the player camera's height, so the travel moves only horizontally.
		cccGeneral.cameraLocations[0].location.position = new Vector3(transform.position.x, Engine.GetPlayerCamera().transform.position.y, transform.position.z);
		cccGeneral.cameraLocations[0].location.rotation = Engine.GetPlayerCamera().transform.rotation;
		
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccGeneral);
		mindPalaceLogic.EvaluateStep(this);
	}

	public void ShowObject(){
		ShowObject(TRAVEL_DURATION);
	}

	public void ShowObject(float duration){
		foreach(FadeMeshFX fade in fadeMeshFx){
			if(fade != null) fade.FadeToAlpha(duration, ALPHA_TARGET_MIN);
		}
	}

	public void HideObject(){
		HideObject(TRAVEL_DURATION);
	}

	public void HideObject(float duration){
		foreach(FadeMeshFX fade in fadeMeshFx){
			if(fade != null) fade.FadeOut(duration);
		}
	}

	public void HideTargetObject(){
		StartCoroutine (HideTargetObject (TRAVEL_DURATION));
	}

	/// <summary>
	/// With the default 3 seconds, alpha rises over 1.5s, but fading out starts after 1s and lasts
	/// 1s, overlapping the rise.
	/// </summary>
	public IEnumerator HideTargetObject(float duration){
		foreach(FadeMeshFX fade in fadeMeshFx){
			if(fade != null) fade.FadeToAlpha(duration / 2f, ALPHA_TARGET_MAX);
		}
		yield return new WaitForSeconds (duration / 3f);
		HideObject (duration / 3f);
	}
}
