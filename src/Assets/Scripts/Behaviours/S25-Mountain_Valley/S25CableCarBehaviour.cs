/*
 * Runs the cable car from the mountain valley to the village and to the snow mountain. Behave
 * locks touch, clears the destination flags and opens a two-button panel that starts
 * GoToSnowMountain or GoToVillage. These rides end by changing scene and never unlock touch.
 * ComeFromSnowMountain and ComeFromVillage play the arrivals, walk the player off, close the mask
 * and unlock touch. Every ride parents the player to a transform on the car and scrolls the cable
 * texture.
 */
using System.Collections;
using Brisatec;
using Brisatec.UI;
using Brisatec.Settings;
using UnityEngine;

[AddComponentMenu("Behaviours/S25-Mountain Valley/S25CableCarBehaviour")]
public class S25CableCarBehaviour : InteractiveObjectBehaviour 
{
	public CinematicCameraController cccIntroFromVillage = null;
	public CinematicCameraController cccToVillage = null;
	public CinematicCameraController cccToSnowMountain = null;
	public CinematicCameraController cccIntroFromSnowMountain = null;
	
	public CharacterMotionController pathFromVillage = null;
	public CharacterMotionController pathFromSnowMountain = null;

	public AnimationClip fromVillageAnimationClip = null;
	public AnimationClip toSnowMountainAnimationClip = null;
	
	public Transform playerUpPosition = null;
	public Transform playerDownPosition = null;

	public TextureScroll cableTextureScroll = null;
	/// <summary>
	/// Magnitude of the cable scroll. The sign is negative when a clip plays without the extra true
	/// argument and positive when it plays with it.
	/// </summary>
	private const float CABLE_SCROLL_SPEED = 1.5f;

	/// <summary>
	/// Built once in Start and reused for every tap, so Start must run before Behave.
	/// </summary>
	private MultipleActionsData cableCarMultipleActionsData = null;

	private void Start()
	{
		cableCarMultipleActionsData = new MultipleActionsData(
			new MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(UIImageType.CableCarUpActionPanelButton), GoUpwards, false),
			new MultipleActionsData.ButtonData(BrisatecExtensions.GetSprite(UIImageType.CableCarDownActionPanelButton), GoDownwards, false));
	}
	
	public override void Behave()
	{
		Engine.SetTouchEnabled(false);

        // S25CableCarConversationExitBehaviour reads the village and snow mountain flags to decide
        // on a ride, so a destination set earlier is not acted on there.
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_SNOW_MOUNTAIN_DESTINATION);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_MOUNTAIN_VALLEY_DESTINATION);
        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_VILLAGE_DESTINATION);

        Engine.OpenMultipleActionsPanel(cableCarMultipleActionsData);
	}

    private void GoUpwards()
    {
        // The upward trip costs one unit of milk and starts only when UseMilk reports success.
        if (S21MilkReservoirBehaviour.UseMilk(1))
            StartCoroutine(GoToSnowMountain());
    }

    private void GoUpwardsLite()
    {
        StartCoroutine(GoToSnowMountain());
    }

    private void GoDownwards()
    {
        StartCoroutine(GoToVillage());
    }

    private void GoDownwardsLite()
    {
        Engine.GetDialogBallon().Pop("D25_LITE_EDITION_CABLECAR_VILLAGE_USE");
    }

    public IEnumerator GoToSnowMountain()
	{
        Engine.GetCameraManager().CinematicMaskOpen();

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        // Locate followed by ParentingEnable puts the player on the car's upper position and keeps
        // them there while the car animates.
        Engine.GetCharacterMotor().Locate(playerUpPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerUpPosition);

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccToSnowMountain);

        AnimationManager.PlayAnimation(gameObject, toSnowMountainAnimationClip.name);
		cableTextureScroll.scroll = true;
		cableTextureScroll.speedZ = -CABLE_SCROLL_SPEED;

		yield return new WaitForSeconds(0.5f);

        Engine.GetCameraManager().FadeOutBlack();

		// This waits the clip length minus one second, counted after the 0.5 second wait. With a 6
		// second clip, the scene changes 5 seconds later, before the clip ends.
		yield return new WaitForSeconds(toSnowMountainAnimationClip.length - 1f);

        Engine.GetSceneManager().ChangeScene(SCENE.SNOW_MOUNTAIN, LOCATION.DEFAULT_LOCATION, true);
	}
	
	public IEnumerator GoToVillage()
	{
        Engine.GetCameraManager().CinematicMaskOpen();

        yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        Engine.GetCharacterMotor().Locate(playerDownPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerDownPosition);

        Engine.GetCameraManager().StartCinematicCameraAnimation(cccToVillage);

        // Plays the same clip that ComeFromVillage plays without the true flag, and the scroll
        // sign is flipped to match.
        AnimationManager.PlayAnimation(gameObject, fromVillageAnimationClip.name, true);
        cableTextureScroll.scroll = true;
        cableTextureScroll.speedZ = CABLE_SCROLL_SPEED;

		yield return new WaitForSeconds(0.5f);

        Engine.GetCameraManager().FadeOutBlack();

        yield return new WaitForSeconds(fromVillageAnimationClip.length - 1f);

        Engine.GetSceneManager().ChangeScene(SCENE.VILLAGE, LOCATION.DEFAULT_LOCATION, true);
	}

	public IEnumerator ComeFromSnowMountain()
	{
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntroFromSnowMountain);

        Engine.GetCharacterMotor().Locate(playerDownPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerDownPosition);

        AnimationManager.PlayAnimation(gameObject, toSnowMountainAnimationClip.name, true);
        cableTextureScroll.scroll = true;
        cableTextureScroll.speedZ = CABLE_SCROLL_SPEED;

		// The fade to black begins one second before the clip ends, and the player is moved while
		// the screen is dark.
		yield return new WaitForSeconds(toSnowMountainAnimationClip.length - 1f);
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

        cableTextureScroll.scroll = false;

        // Sets the car to the end frame of the other clip, then unparents the player before
        // relocating them, so they are left standing at the lower position rather than attached to
        // the car.
        AnimationManager.SetAnimationToEndFrame(gameObject, fromVillageAnimationClip.name);
		Engine.GetCharacterMotor().ParentingDisable();
		Engine.GetCharacterMotor().Locate(playerDownPosition);

		yield return new WaitForSeconds(0.5f);

        Engine.GetCameraManager().FadeOutBlack();

        // Move returns the path duration, so the mask and the touch lock stay in place until the
        // walk ends.
        yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathFromSnowMountain));

        Engine.GetCameraManager().CinematicMaskClose();

		Engine.SetTouchEnabled(true);
	}
	
	public IEnumerator ComeFromVillage()
	{
        Engine.GetCameraManager().CinematicMaskOpen();
        Engine.GetCameraManager().StartCinematicCameraAnimation(cccIntroFromVillage);

        Engine.GetCharacterMotor().Locate(playerUpPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerUpPosition);

        AnimationManager.PlayAnimation(gameObject, fromVillageAnimationClip.name);
        cableTextureScroll.scroll = true;
		cableTextureScroll.speedZ = -CABLE_SCROLL_SPEED;

		yield return new WaitForSeconds(fromVillageAnimationClip.length);

        cableTextureScroll.scroll = false;

		Engine.GetCharacterMotor().ParentingDisable();

        yield return new WaitForSeconds(Engine.GetCharacterMotor().Move(pathFromVillage));

        Engine.GetCameraManager().CinematicMaskClose();

        Engine.SetTouchEnabled(true);
	}	
}
