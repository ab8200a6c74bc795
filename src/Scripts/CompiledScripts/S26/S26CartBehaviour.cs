/*
 * Runs the cart ride to and from the volcano. A tap clears the volcano destination flag and opens
 * a one-button panel that starts GoToVolcanoCoroutine. That coroutine fades to black, seats the
 * player on the cart, plays the go sound and animation, and changes scene one second before the
 * clip ends. ComeFromVolcano plays the arrival with the come sound. It then fades to black, moves
 * the player outside, and plays the cave-exit camera before restoring touch and closing the
 * cinematic mask.
 */
using System.Collections;
using Brisatec.Settings;
using Brisatec.UI;
using UnityEngine;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26CartBehaviour")]
public class S26CartBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccGoToVolcano;
	public CinematicCameraController cccComeFromVolcano;
	public CinematicCameraController cccExitCave;
	public Transform playerCartPositionGo;
	public Transform playerCartPositionCome;
	public Transform playerExtPosition;
	public AnimationClip cartAnimationClip;
	public WELVEREX_AudioLayer cartAudioLayer;
	public AudioClip cartGoAudioClip;
	public AudioClip cartComeAudioClip;
	public WELVEREX_PlayAndStopAudioLayerBehvaiour lavaSoundFX;

	private MultipleActionsData cartMultipleActionsData;

	void Start()
	{
		cartMultipleActionsData = new MultipleActionsData(
			new MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(UIImageType.RideCartActionPanelButton), GoToVolcano)
			);
	}

	public override void Behave()
	{
		Engine.SetTouchEnabled(false);
		// The flag is cleared before the panel opens, so a value left from an earlier visit cannot
		// carry over.
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S26_CART_VOLCANO_DESTINATION);
		Engine.OpenMultipleActionsPanel(cartMultipleActionsData);
	}

	private void GoToVolcano()
	{
		StartCoroutine(GoToVolcanoCoroutine());
	} 

	public IEnumerator GoToVolcanoCoroutine()
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		// The camera animation starts and the player is parented to the cart only after the screen
		// is fully black.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		Engine.GetCameraManager().StartCinematicCameraAnimation(cccGoToVolcano);
		Engine.GetCharacterMotor().Locate(playerCartPositionGo);
		Engine.GetCharacterMotor().ParentingEnable(playerCartPositionGo);

		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
		cartAudioLayer.Clip = cartGoAudioClip;
		cartAudioLayer.Play(1,false);
		AnimationManager.PlayAnimation(gameObject, cartAnimationClip.name);
		lavaSoundFX.Play();
		// For example, with a 6 s cart clip the scene changes 5 s after the animation starts.
		yield return new WaitForSeconds(cartAnimationClip.length - 1f);
		Engine.GetSceneManager().ChangeScene(SCENE.VOLCANO, LOCATION.DEFAULT_LOCATION, true);
	}

	public IEnumerator ComeFromVolcano()
	{
		// The camera is first placed at the first location of the arrival animation and the
		// coroutine waits for that move, so the animation does not start from wherever the camera
		// was.
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccComeFromVolcano.cameraLocations[0].location));
		Engine.GetCharacterMotor().Locate(playerCartPositionCome);
		Engine.GetCharacterMotor().ParentingEnable(playerCartPositionCome);

		Engine.GetCameraManager().FadeOut();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccComeFromVolcano);
		Engine.GetCameraManager().CinematicMaskOpen();
		cartAudioLayer.Clip = cartComeAudioClip;
		cartAudioLayer.Play(1,false);
		AnimationManager.PlayAnimation(gameObject, cartAnimationClip.name,true);

		// The fade to black starts half a second before the arrival clip ends. The player is then
		// unparented and moved to playerExtPosition while the screen is dark.
		yield return new WaitForSeconds(cartAnimationClip.length - 0.5f);
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		Engine.GetCharacterMotor().ParentingDisable();
		Engine.GetCharacterMotor().Locate(playerExtPosition);

		yield return new WaitForSeconds(0.3f);

		// The camera is placed at the cave-exit animation's first location before that animation
		// starts, as on arrival.
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccExitCave.cameraLocations[0].location));
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccExitCave);
		Engine.GetCameraManager().FadeOutBlack();

		// Touch comes back only after the cave-exit camera animation's full duration has passed.
		yield return new WaitForSeconds(cccExitCave.duration);
		Engine.SetTouchEnabled(true);
		Engine.GetCameraManager().CinematicMaskClose();
	}
}
