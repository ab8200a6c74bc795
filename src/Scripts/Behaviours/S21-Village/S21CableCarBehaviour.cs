/*
 * Runs the cable car: Behave disables touch and opens an action panel, and each destination button
 * first requires the hamster in the wheel. The first valley ride instead hands over to the cheese
 * machine and completes the repair task. Later rides take milk from S21MilkReservoirBehaviour, one
 * quarter for the valley and two for the snow mountain, then play GoToScene. ComeFromMountainScene
 * plays the return ride in the village and re-enables touch at its end.
 */
using UnityEngine;
using System.Collections;
using Brisatec;
using Brisatec.UI;
using Brisatec.Settings;

[AddComponentMenu("Behaviours/S21-Village/S21CableCarBehaviour")]
public class S21CableCarBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccFromMountainValley;
	public CinematicCameraController cccToMountainValley;
	public AnimationClip 	cableCarAnimationClip;
	public Transform		playerUpPosition;
	public Transform		playerDownPosition;
	public Transform		playerDefaultLocation;
	public Transform		cameraDefaultLocation;
	public TextureScroll	cableTextureScroll;

	[SerializeField] private PlayAnimationBehaviour 	leverAnimationBehaviour;
	[SerializeField] private S21CheeseMachineBehaviour 	cheeseMachineBehaviour;

	private const float CABLE_SCROLL_SPEED = 1.5f;

	private MultipleActionsData cableCarMultipleActionsData;
	private MultipleActionsData cableCarAndSnowMountainMultipleActionsData;

	#region Unity Callbacks
	
	void Start()
	{
		// Both button sets are built once; the snow mountain button is offered only after that
		// scene was visited.
		cableCarMultipleActionsData = new MultipleActionsData
			(
				new MultipleActionsData.ButtonData(UIImageType.CableCarUpActionPanelButton.GetSprite(), GoToMountainValley, false)
			);
		cableCarAndSnowMountainMultipleActionsData = new MultipleActionsData
			(
				new MultipleActionsData.ButtonData(UIImageType.CableCarUpActionPanelButton.GetSprite(), GoToMountainValley, true),
				new MultipleActionsData.ButtonData(UIImageType.CableCarTopActionPanelButton.GetSprite(), GoToSnowMountain, true)
			);
	}

	#endregion

	#region InteractiveObject Behaviour

	public override void Behave()
	{
		Engine.SetTouchEnabled(false);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_SNOW_MOUNTAIN_DESTINATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_MOUNTAIN_VALLEY_DESTINATION);
		Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S00_CABLE_CAR_VILLAGE_DESTINATION);

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S26_SNOW_MOUNTAIN_VISITED))
		{
			Engine.OpenMultipleActionsPanel(cableCarAndSnowMountainMultipleActionsData);
		}
		else
		{
			Engine.OpenMultipleActionsPanel(cableCarMultipleActionsData);
		}
	}

	private void GoToSnowMountain()
	{
		// The && short-circuits, so milk is only taken once the hamster check passes; UseMilk(2)
		// fails with its own message when the reservoir is below half.
		if(CheckForHamsterAndMilk() && S21MilkReservoirBehaviour.UseMilk(2))
		{
			WELVEREX_MusicManager.StopAllMusic(cccToMountainValley.duration + 1.0f);
			// Go to SNOW scene
			StartCoroutine(GoToScene(SCENE.SNOW_MOUNTAIN));
		}
	}
	
	private void GoToMountainValley()
	{
		if ( CheckForHamsterAndMilk() )
		{
			// First ride: no milk is drawn here, and touch stays off for the cheese machine
			// coroutine.
			if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CABLE_CAR_USED))
			{
				StartCoroutine(cheeseMachineBehaviour.StartMachineProduceCheeseAndRotateWeel());
				Engine.GetTaskManager().CompleteTask ( TASK.LEVEL3_FIX_CABLE_CAR );
				ExitConversation ( false );
			}
			else if(S21MilkReservoirBehaviour.UseMilk(1))
			{
				// Go to Mountain Valley Scene
				WELVEREX_MusicManager.StopAllMusic(cccToMountainValley.duration+1.0f);
				StartCoroutine(GoToScene(SCENE.MOUNTAIN_VALLEY));
			}
			else
			{
				// UseMilk already showed the no-milk line, so only the camera and touch are
				// restored.
				ExitConversation ( true );
			}
		}
		else
		{
			// The failed check has already reacted; this adds the repair task.
			Engine.GetTaskManager().AddTask ( TASK.LEVEL3_FIX_CABLE_CAR );
		}
	}
	

	/// <summary>
	/// Check if the cable car can run. Activate the process for cheese if needed (and also exit the conversation) if not
	/// </summary>
	/// <returns><c>true</c>, if hamster and milk was checked, <c>false</c> otherwise.</returns>
	private bool CheckForHamsterAndMilk()
	{
		// Returns true only with the hamster in the wheel. Before the cheese machine has run, the
		// lever starts it, producing cheese if the reservoir is not empty and nothing otherwise,
		// with touch left off. Afterwards the line depends on whether the hamster has been
		// trapped, and touch is given back.
		if ( !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_IN_WHEEL) )
		{
			// Hamster in Wheel ?
			if ( !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_CHEESE_MACHINE_USED) )
			{
				// Cheese machine was used ?
				if ( !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_MILK_VOLUME_0) )
				{
					// Is there any milk in the Reservoir?
					leverAnimationBehaviour.Play();
					StartCoroutine(cheeseMachineBehaviour.ProduceCheese());
					ExitConversation ( false );
					return false;
				}
				else
				{
					// no milk in the reservoir...
					leverAnimationBehaviour.Play();
					StartCoroutine(cheeseMachineBehaviour.StartMachineAndProduceNothing());
					ExitConversation ( false );
					return false;
				}
			}
			else
			{
				// had to already use the machine, but hamster isn't there, so the machine should be blocked...
				if ( !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S21_HAMSTER_TRAPPED) )
				{
					Engine.GetDialogBallon().PopGenericExamine("D21_NO_MORE_CHEESE");
					ExitConversation(true);
					return false;
				}
				else
				{
					Engine.GetDialogBallon().PopGenericExamine("D21_HAMSTER_NOT_IN_WHEEL");
					ExitConversation(true);
					return false;
				}
			}
		}
		else
		{
			// All good!
			return true;
		}
	}
	#endregion

	/************************************************************************/
	/* COROUTINES															*/
	/************************************************************************/

	public IEnumerator GoToMountainValleyFirstTime(float waitDuration)
	{
		// Placing the character
		Engine.GetCharacterMotor().Locate(playerUpPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerUpPosition);
		
		yield return new WaitForSeconds(waitDuration);

		AnimationManager.PlayAnimation(gameObject, cableCarAnimationClip.name);
		cableTextureScroll.scroll = true;
		// Negative speedZ is the outgoing direction; ComeFromMountainScene scrolls with the
		// positive value.
		cableTextureScroll.speedZ = -CABLE_SCROLL_SPEED;
		WELVEREX_MusicManager.StopAllMusic(cableCarAnimationClip.length + 1f);
		// Waits one second less than the clip, so the scene change starts before the animation
		// ends; a 7 s clip changes scene after 6 s.
		yield return new WaitForSeconds(cableCarAnimationClip.length-1.0f);
		
		Engine.GetSceneManager().ChangeScene(SCENE.MOUNTAIN_VALLEY, LOCATION.DEFAULT_LOCATION, true);
	}

	private IEnumerator GoToScene(SCENE scene)
	{
		// Masked
		Engine.GetCameraManager().CinematicMaskOpen();
		// FadeInBlack returns its duration, so the character is moved only once the screen is
		// black.
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());
		
		// Placing the character
		Engine.GetCharacterMotor().Locate(playerUpPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerUpPosition);

		// Cinematic
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccToMountainValley);
		AnimationManager.PlayAnimation(gameObject, cableCarAnimationClip.name);
		cableTextureScroll.scroll = true;
		cableTextureScroll.speedZ = -CABLE_SCROLL_SPEED;

		// Fixed timing: the black lifts after 0.5 s and the scene changes 5.5 s later, 6 s after
		// the ride starts, whatever the clip length.
		yield return new WaitForSeconds(0.5f);
		Engine.GetCameraManager().FadeOutBlack();
		yield return new WaitForSeconds(5.5f);
		Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);
	}


	/// <summary>
	/// Return ride in the village: the camera is placed on the first location of
	/// cccFromMountainValley and the car animation plays with the cable scrolling in reverse. After
	/// the clip the screen goes black while the character and camera move to their defaults. Touch
	/// comes back only at the end.
	/// </summary>
	public IEnumerator ComeFromMountainScene()
	{
		// IN VILLAGE SCENE - on the top of the Cable car
		
		// Setting the camera on the cable car
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cccFromMountainValley.cameraLocations[0].location));

		// Setting the mask and the black background
		Engine.GetCameraManager().CinematicMaskOpen();
		Engine.GetCameraManager().FadeOut();
		
		// FIlling the cinematic camera & Placing the character
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccFromMountainValley);
		Engine.GetCharacterMotor().Locate(playerDownPosition);
		Engine.GetCharacterMotor().ParentingEnable(playerDownPosition);
		
		// Starting the cable car animation
		AnimationManager.PlayAnimation(gameObject, cableCarAnimationClip.name, true);
		cableTextureScroll.scroll = true;
		cableTextureScroll.speedZ = CABLE_SCROLL_SPEED;
		
		yield return new WaitForSeconds(cableCarAnimationClip.length);
		
		// Changing texture back to idle
		cableTextureScroll.scroll = false;

		// Fade to black, change the camera, place the character back on ground, fade to default location
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

		// Parenting set at the start of the ride is released before the character is moved to its
		// default location.
		Engine.GetCharacterMotor().ParentingDisable();
		Engine.GetCharacterMotor().Locate(playerDefaultLocation);
		yield return StartCoroutine(Engine.GetCameraManager().Locate(cameraDefaultLocation));

		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(Engine.GetCameraManager().FadeOutBlack());
		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
	}

	/// <summary>
	/// Restores the player camera and sets touch; callers pass false when a coroutine they started
	/// still controls the input.
	/// </summary>
	private void ExitConversation(bool touchEnabled)
	{
		Engine.SetActiveCamera(Engine.GetPlayerCamera());
		Engine.SetTouchEnabled(touchEnabled);
	}
}
