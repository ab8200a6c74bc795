/*
 * Runs the cable car ride between this scene and the other stations. A tap clears the three
 * destination flags and opens a two-button panel, one button for the mountain valley and one for
 * the village, and both lead to GoToScene. GoToScene fades to black, parents the player to the
 * car, plays the car animation and the cinematic camera, then changes scene shortly before the
 * clip ends. ComeFromMountainValley plays the arrival: the player rides the same clip with the
 * cable scrolling the other way, is unparented, and walks a path off the car before touch is
 * restored.
 */
using System.Collections;
using Brisatec.Settings;
using Brisatec.UI;
using UnityEngine;

[AddComponentMenu("Behaviours/S26-Snow Mountain/S26CableCarBehaviour")]
public class S26CableCarBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccFromMountainValley;
	public CinematicCameraController cccToMountainValley;
	public CharacterMotionController pathFromCableCar;
	public AnimationClip fromMountainValleyAnimationClip;
	public Transform playerUpPosition;
	public Transform playerDownPosition;
	public TextureScroll cableTextureScroll;

	private const float CABLE_SCROLL_SPEED = 1.5f;

	private MultipleActionsData cableCarMultipleActionsData;

	void Start()
	{
		// Button order matters: the first button goes down to the mountain valley and the second
		// to the village.
		cableCarMultipleActionsData = new MultipleActionsData(
			new MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(UIImageType.CableCarDownActionPanelButton), GoToMountainValley),
			new MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(UIImageType.CableCarBottomActionPanelButton), GoToVillage)
			);
	}

	public override void Behave()
	{
		Engine.SetTouchEnabled(false);
		// All three destination flags are cleared before the panel opens. The conversation exit
		// handler reads two of them later, so a flag left over from an earlier ride could send the
		// player to the wrong place.
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_SNOW_MOUNTAIN_DESTINATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_MOUNTAIN_VALLEY_DESTINATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_VILLAGE_DESTINATION);
		Engine.OpenMultipleActionsPanel(cableCarMultipleActionsData);
	}

	public void GoToVillage()
	{
		StartCoroutine(GoToScene(SCENE.VILLAGE));
	}

	private void GoToVillageLite()
	{
		Engine.GetDialogBallon().Pop("D26_LITE_EDITION_CABLECAR_VILLAGE_USE");
	}

	public void GoToMountainValley()
	{
		StartCoroutine(GoToScene(SCENE.MOUNTAIN_VALLEY));
	}

	private IEnumerator GoToScene(SCENE scene)
	{
		Engine.GetCameraManager().CinematicMaskOpen();
		// FadeInBlack returns its duration, so the player is moved onto the car only once the
		// screen is black, and the jump is hidden.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		Engine.GetCharacterMotor().Locate(playerDownPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerDownPosition);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccToMountainValley);
		AnimationManager.PlayAnimation(gameObject, fromMountainValleyAnimationClip.name,true);
		// A positive speed scrolls the cable texture one way for departures;
		// ComeFromMountainValley sets the negative value for arrivals.
		cableTextureScroll.scroll = true;
		cableTextureScroll.speedZ = CABLE_SCROLL_SPEED;
		yield return new WaitForSeconds(0.5f);
		Engine.GetCameraManager().FadeOutBlack();
		// The scene changes one second before the clip would end. For example, with an 8 s clip
		// the change happens 0.5 + 7 = 7.5 s after the fade-to-black finishes.
		yield return new WaitForSeconds(fromMountainValleyAnimationClip.length - 1);
		Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);

	}

	public IEnumerator ComeFromMountainValley()
	{
		Engine.GetCharacterMotor().Locate(playerUpPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerUpPosition);
		Engine.GetCameraManager().FadeOut();
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccFromMountainValley);
		AnimationManager.PlayAnimation(gameObject, fromMountainValleyAnimationClip.name);
		cableTextureScroll.scroll = true;
		cableTextureScroll.speedZ = -CABLE_SCROLL_SPEED;
		yield return new WaitForSeconds(fromMountainValleyAnimationClip.length);
		cableTextureScroll.scroll = false;
		Engine.GetCharacterMotor().ParentingDisable();
		// Move returns how long the walk along pathFromCableCar takes. The cinematic mask and
		// touch are restored only after the player steps off.
		yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathFromCableCar));
		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);

	}


}
