/*
 * Drives the mine elevator basket: it offers an action panel when touched, runs the up and down
 * basket animations with their sounds, opens and closes the doors, and sends the player to the
 * desert. MineInit calls InitElevatorPositionDown, ElevatorDown and the door coroutines for
 * arrivals. Leaving goes through Behave, the panel button and GoToDesert. Each coroutine waits for
 * the length of the animation it started, so callers can yield on it.
 */
using UnityEngine;
using System.Collections;
using Brisatec;
using Brisatec.UI;
using Settings = Brisatec.Settings;


[AddComponentMenu("Behaviours/S17-Mine/S17ElevatorBasketBehaviour")]
[RequireComponent(typeof(InteractiveObject))]
public class S17ElevatorBasketBehaviour : InteractiveObjectBehaviour
{	
	public GameObject basketSystem;
	public AnimationClip elevatorDownAnimationClip;
	
	public AudioSource elevatorAudioSource;
	public AudioClip elevatorUpAudioClip;
	public AudioClip elevatorDownAudioClip;

	public Transform elevatorCharacterParentingPivot;
	
	public CinematicCameraController cccElevatorUp;

	public AudioSourceManager enviromentAudioSourceManager;

	MultipleActionsData elevatorBasketMultipleActionsData;
	MultipleActionsData elevatorBasketLiteMultipleActionsData;

	bool behaveIsDone = true;

	/// <summary>
	/// Both panel descriptions are built once with the same up-button sprite; they differ only in
	/// the callback and the extra true argument of the lite version.
	/// </summary>
	void Start()
	{
		elevatorBasketMultipleActionsData = new MultipleActionsData(
			new MultipleActionsData.ButtonData[]{
				new MultipleActionsData.ButtonData(
					Settings.UIImageType.ElevatorUpActionPanelButton.GetSprite(),
					UseElevator	
				),
			}
		);

		elevatorBasketLiteMultipleActionsData = new MultipleActionsData(
			new MultipleActionsData.ButtonData[]{
				new MultipleActionsData.ButtonData(
					Settings.UIImageType.ElevatorUpActionPanelButton.GetSprite(),
					UseElevatorLite,
					true
				),
			}
		);
	}

	public override void Behave()
	{
		if( behaveIsDone )
		{
			Engine.SetTouchEnabled( false );
			behaveIsDone = false;
		}

		Engine.SetActiveCamera( Engine.GetPlayerCamera() );

		// In the intro level the button only pops a dialog line, so the player cannot leave the
		// mine from here.
		if ( LevelManager.CurrentLevel == LEVEL.INTRO )
		{
			Engine.OpenMultipleActionsPanel(elevatorBasketLiteMultipleActionsData);
		}
		else
		{
			Engine.OpenMultipleActionsPanel(elevatorBasketMultipleActionsData);
		}
		
		
		behaveIsDone = true;
	}

	void UseElevator()
	{
		Engine.SetTouchEnabled( false );
		StartCoroutine( GoToDesert() );
	}
	
	void UseElevatorLite()
	{
		Engine.GetDialogBallon().Pop("D17_INTRO_ELEVATOR_USE");
	}
	
	public IEnumerator ElevatorDoorsOpen() 
	{
		AnimationManager.PlayAnimation( gameObject, "elevator-doors-open");

		yield return new WaitForSeconds(GetComponent<Animation>()["elevator-doors-open"].length);
    }
    
	
	public IEnumerator ElevatorDoorsClose() 
	{
		// Closing reuses the opening clip with the true flag and waits for that same clip length.
		AnimationManager.PlayAnimation( gameObject, "elevator-doors-open", true);

		yield return new WaitForSeconds(GetComponent<Animation>()["elevator-doors-open"].length);
    }
    
    
    public IEnumerator ElevatorUp()
    {
		elevatorAudioSource.clip = elevatorUpAudioClip;
		elevatorAudioSource.Play();

		// Going up replays the down clip with the true flag, the same way the doors close, so one
		// clip serves both directions.
		AnimationManager.PlayAnimation( basketSystem, elevatorDownAnimationClip.name, true );

		yield return new WaitForSeconds(basketSystem.GetComponent<Animation>()[elevatorDownAnimationClip.name].length);
    }
    
    
    public IEnumerator ElevatorDown()
    {
		elevatorAudioSource.clip = elevatorDownAudioClip;
		elevatorAudioSource.Play();

		AnimationManager.PlayAnimation( basketSystem, elevatorDownAnimationClip.name );

		yield return new WaitForSeconds(basketSystem.GetComponent<Animation>()[elevatorDownAnimationClip.name].length);
    }
    
    
    /// <summary>
    /// Jumps the down clip to its end frame so the basket starts at the bottom without playing the
    /// descent.
    /// </summary>
    public void InitElevatorPositionDown()
    {
		AnimationManager.SetAnimationToEndFrame( basketSystem, elevatorDownAnimationClip.name );
    }
    
    public IEnumerator GoToDesert()
    {
		WELVEREX_MusicManager.PlayBackgroundMusic();

		Engine.SetTouchEnabled( false );

		Engine.GetCameraManager().CinematicMaskOpen();

		// FadeInBlack returns its duration. The character is reparented and the camera animation
		// started only once the screen is black.
		yield return new WaitForSeconds( Engine.GetCameraManager().FadeInBlack() );

		// Parenting to the basket pivot makes the character ride up with the basket.
		Engine.GetCharacterMotor().ParentingEnable( elevatorCharacterParentingPivot );

		Engine.GetCameraManager().StartCinematicCameraAnimation( cccElevatorUp );

		Engine.GetCameraManager().FadeOutBlack();

		yield return new WaitForSeconds( 0.5f );

		yield return StartCoroutine(ElevatorUp());
		// Environment audio stops after the ascent, just before the scene change.
		enviromentAudioSourceManager.StopAudio();		
		
		Engine.GetSceneManager().ChangeScene( SCENE.DESERT, LOCATION.DESERT_FROM_MINE );

		behaveIsDone = true;

		yield return null;
    }
}
