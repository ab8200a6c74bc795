using UnityEngine;
using System.Collections;

/// ----------------------------------------------
/// <summary> S27 Cart's behaviour. </summary>
/// ----------------------------------------------
[AddComponentMenu("Behaviours/S27-Volcano/S27CartBehaviour")]
public class S27CartBehaviour : InteractiveObjectBehaviour {

	public CinematicCameraController cccComeFrom;
	public CinematicCameraController cccGoTo;
	public CinematicCameraController cccVolcanoIntro;
	public CharacterMotionController pathIntroCart;

	public Transform playerCartPositionGo;
	public Transform playerCartPositionCome;
	public Transform playerExtPosition;

	public AnimationClip cartAnimationClip;
	public WELVEREX_AudioLayer cartAudioLayer;
	public AudioClip cartGoAudioClip;
	public AudioClip cartComeAudioClip;

	Brisatec.UI.MultipleActionsData cartMultipleActionsData;

	/// ----------------------------------------------
	void Start () {    
	    // The panel offers one button, which starts the ride to the snow mountain.
	    cartMultipleActionsData = new Brisatec.UI.MultipleActionsData(new Brisatec.UI.MultipleActionsData.ButtonData[] {
	        new Brisatec.UI.MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(Brisatec.Settings.UIImageType.RideCartActionPanelButton), GoToSnowMountain, false)
	    });		
	}

	/// ----------------------------------------------
	/// <summary> Behave this instance. </summary>
	/// ----------------------------------------------
	public override void Behave() {	
	    // Touch stays disabled from here on. This class turns it back on only at the end of
	    // ComeFromSnowMountain; the outbound ride ends in a scene change.
	    Engine.SetTouchEnabled(false);

		// by default remove the multiaction for snow mountain
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S27_CART_SNOW_MOUNTAIN_DESTINATION);

	    // The destination flag was cleared just before the panel opens, so it never carries over
	    // from an earlier opening.
	    Engine.OpenMultipleActionsPanel(cartMultipleActionsData);
	}

	/// -----------------------------------------------------------------
	/// <summary> What happens when the player decides to go to the snow mountain. </summary>
	/// -----------------------------------------------------------------
	void GoToSnowMountain(){
		StartCoroutine(GoToSnowMountainCoroutine());
	}

	/// ----------------------------------------------
	/// <summary> Rides the cart and go to Snow Mountain. </summary>
	/// ----------------------------------------------
	public IEnumerator GoToSnowMountainCoroutine () {
		Engine.GetCameraManager().CinematicMaskOpen();

		// fade in to black
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		// The camera and the player are set up while the screen is fully black, hiding the jump.
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccGoTo);
		
		// place player cart
		Engine.GetCharacterMotor().Locate( playerCartPositionGo );
		// Parenting to the cart anchor makes the player ride along with the cart animation.
		Engine.GetCharacterMotor().ParentingEnable( playerCartPositionGo );

		yield return new WaitForSeconds(0.5f);
		
		// fade out from black
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());	

		// go!
		cartAudioLayer.Clip = cartGoAudioClip;
		cartAudioLayer.Play(1f, false);

		AnimationManager.PlayAnimation(gameObject, cartAnimationClip.name);
		// The scene changes one second before the clip ends. For example, a 6 s clip changes scene
		// after 5 s. A clip of 1 s or less gives a negative wait, which ends on the next frame.
		yield return new WaitForSeconds(cartAnimationClip.length - 1f);
		
		// Changes to the snow mountain scene
		Engine.GetSceneManager().ChangeScene(SCENE.SNOW_MOUNTAIN, LOCATION.DEFAULT_LOCATION, true);
	}

	/// ----------------------------------------------
	/// <summary> Coming from the snow mountain, Cinematic Thanks to the player rials. </summary>
	/// ----------------------------------------------
	public IEnumerator ComeFromSnowMountain () {
		
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccComeFrom.cameraLocations[0].location));

		// The player is placed and parented before the cinematic and the fade reveal the cart.
		Engine.GetCharacterMotor().Locate( playerCartPositionCome );
		Engine.GetCharacterMotor().ParentingEnable( playerCartPositionCome );
	
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccComeFrom);
		
		Engine.GetCameraManager().FadeOut();

		Engine.GetCameraManager().CinematicMaskOpen();

		cartAudioLayer.Clip = cartComeAudioClip;
		cartAudioLayer.Play(1f, false);

		AnimationManager.PlayAnimation(gameObject, cartAnimationClip.name, true);
		// The fade to black starts half a second before the clip ends, e.g. at 5.5 s for a 6 s
		// clip.
		yield return new WaitForSeconds(cartAnimationClip.length-0.5f);

		// fade in to black
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		// unparent player cart
		Engine.GetCharacterMotor().ParentingDisable();

		// place player 
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccVolcanoIntro.cameraLocations[0].location));	

		// The screen is held black for 0.5 s after the camera is relocated.
		yield return new WaitForSeconds(0.5f);

		// start cinematic
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccVolcanoIntro);
		// start path
		Engine.GetCharacterMotor().Move(pathIntroCart);
		// One frame passes after the move starts, before the fade-in.
		yield return new WaitForEndOfFrame();
		
		Engine.GetCameraManager().FadeOutBlack();

		// Wait for animation or action end
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());
		
		// Close the animated GUI
		Engine.SetTouchEnabled(true);
		
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
