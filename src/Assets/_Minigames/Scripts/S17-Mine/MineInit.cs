/*
 * Plays the mine scene's arrival sequence, choosing one of three coroutines from the previous
 * scene. Arriving from the bridge, the mine car brings the player in; from the desert or
 * tree-of-life intro, the elevator descends; from any other scene, the basket is simply placed at
 * the bottom. Each path opens the cinematic mask, runs a camera animation, switches back to the
 * player camera and closes the mask, then either starts the tutorial or enables touch. Durations
 * returned by the car, elevator and character motor are awaited so each step starts after the
 * previous one ends.
 */
using UnityEngine;
using System.Collections;

public class MineInit : InteractiveObjectBehaviour 
{
	[SerializeField] S17ElevatorBasketBehaviour 	elevatorBehaviour;
	[SerializeField] CinematicCameraController		cccElevatorDown;
	[SerializeField] CinematicCameraController		cccFromBridge;
	[SerializeField] S17MineCarBehaviour			carBehaviour;
	[SerializeField] CharacterMotionController		pathElevatorToGround;
	[SerializeField] CharacterMotionController		pathCarToElevator;
	[SerializeField] InteractiveObjectBehaviour		tutorialBehaviour;

	/// <summary>
	/// Set false on the first Behave so the arrival sequence starts at most once; nothing here sets
	/// it back.
	/// </summary>
	bool behaveIsDone = true;

	public override void Behave()
	{
		if ( behaveIsDone ) 
		{
			behaveIsDone = false;

			if ( Engine.GetSceneManager().GetPrevScene() == SCENE.BRIDGE )
			{
				StartCoroutine( RailFromBridge() );
			}
			else if (	Engine.GetSceneManager().GetPrevScene() == SCENE.DESERT ||
						Engine.GetSceneManager().GetPrevScene() == SCENE.TREE_OF_LIFE_INTRO )
			{
				StartCoroutine( ElevatorDownCinematic() );
			}
			else
			{
				StartCoroutine( FromMainMenu() );
			}
		}
	}
	

	IEnumerator FromMainMenu()
	{
		elevatorBehaviour.InitElevatorPositionDown();

		Engine.GetCameraManager().CinematicMaskOpen();

		// The shared controller's first camera location is rewritten on each path: 3 seconds here
		// to match the wait below, and 6 seconds for the elevator descent.
		cccElevatorDown.cameraLocations [0].duration = 3f;

		Engine.GetCameraManager().StartCinematicCameraAnimation( cccElevatorDown );

		yield return new WaitForSeconds( 3f );

		Engine.SetActiveCamera( Engine.GetPlayerCamera() );

		Engine.SetTouchEnabled( true );

		Engine.GetCameraManager().CinematicMaskClose();

		if (	LevelManager.CurrentLevel == LEVEL.INTRO &&
				!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_TUTORIAL_INVENTORY_CLOSE_DONE) )
		{
			tutorialBehaviour.Behave();
		}
	}
	
	
	IEnumerator RailFromBridge()
	{
		elevatorBehaviour.InitElevatorPositionDown();

		Engine.GetCameraManager().CinematicMaskOpen();

		StartCoroutine( carBehaviour.RailFromBridge() );

		yield return new WaitForSeconds(2f);

		Engine.GetCameraManager().StartCinematicCameraAnimation( cccFromBridge );

		yield return new WaitForSeconds(5f);

		// BackDoorOpen and Move return durations in seconds, so each wait lasts as long as the
		// door animation and the walk from car to elevator.
		yield return new WaitForSeconds(carBehaviour.BackDoorOpen());

		yield return new WaitForSeconds(Engine.GetCharacterMotor().Move( pathCarToElevator ));

		carBehaviour.BackDoorClose();


		Engine.SetActiveCamera( Engine.GetPlayerCamera() );

		Engine.GetCameraManager().CinematicMaskClose();

		// When the tutorial starts, touch stays disabled and is left to tutorialBehaviour;
		// otherwise the player gets control here.
		if ( CheckTutorial() )
		{
			tutorialBehaviour.Behave();
		}
		else
		{
			Engine.SetTouchEnabled( true );
		}
	}


	/// <summary>
	/// True only in the intro level, while the inventory-close tutorial flag is unset and the
	/// engine has tutorials enabled.
	/// </summary>
	bool CheckTutorial()
	{
		if (	LevelManager.CurrentLevel == LEVEL.INTRO && 
				!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S00_TUTORIAL_INVENTORY_CLOSE_DONE) &&
				Engine.IsTutorialEnabled() )
		{
			return true;
		}

		return false;
	}

	IEnumerator ElevatorDownCinematic()
	{
		// The character is parented to the basket pivot so it rides down with the basket;
		// parenting is released after the doors open, before the walk out.
		Engine.GetCharacterMotor().ParentingEnable( elevatorBehaviour.elevatorCharacterParentingPivot );
		
		Engine.GetCameraManager().CinematicMaskOpen();

		cccElevatorDown.cameraLocations [0].duration = 6f;

		Engine.GetCameraManager().StartCinematicCameraAnimation( cccElevatorDown );

		yield return StartCoroutine( elevatorBehaviour.ElevatorDown() );

		yield return StartCoroutine( elevatorBehaviour.ElevatorDoorsOpen() );
	
		Engine.GetCharacterMotor().ParentingDisable();
	

		yield return new WaitForSeconds(Engine.GetCharacterMotor().Move( pathElevatorToGround ));

		// Not awaited: the doors close while the rest of the sequence continues.
		StartCoroutine( elevatorBehaviour.ElevatorDoorsClose() );

		// On the first intro arrival this sets S17_NEW_INTRO_DONE, reports progress and saves, so
		// later arrivals take the else branch.
		if (	LevelManager.CurrentLevel == LEVEL.INTRO &&
				!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_NEW_INTRO_DONE) ) 
		{
			Engine.SetActiveCamera( Engine.GetPlayerCamera() );

			Engine.GetCameraManager().CinematicMaskClose();

			if ( CheckTutorial() )
			{
				tutorialBehaviour.Behave();
			}

			Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_NEW_INTRO_DONE);
			WELVEREX_GameAnalytics.SubmitGameProgress( WELVEREX_GameAnalytics.GAME_PROGRESS.Intro_RailStation );
			IOManager.SaveGame();

			// CheckTutorial is evaluated again after the tutorial was started and the game saved;
			// touch is enabled only if it now returns false.
			if ( !CheckTutorial() )
			{
				Engine.SetTouchEnabled( true );
			}
		}
		else 
		{
			if ( LevelManager.CurrentLevel == LEVEL.LEVEL_2 )
			{
				// The deja vu line pops once per save, half a second after the walk ends; the flag
				// blocks repeats.
				if ( !Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S17_DEJA_VU_DONE) ) 
				{
					yield return new WaitForSeconds(0.5f);
					
					Engine.GetDialogBallon().Pop("D17_DEJA_VU", false);
					
					Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S17_DEJA_VU_DONE);
				}

				WELVEREX_GameAnalytics.SubmitGameProgress( WELVEREX_GameAnalytics.GAME_PROGRESS.Chapter02_06RailStation );
			}

			IOManager.SaveGame();
			
			Engine.SetActiveCamera( Engine.GetPlayerCamera() );
			
			Engine.SetTouchEnabled( true );
			
			Engine.GetCameraManager().CinematicMaskClose();
		}
	}
}
