/*
 * Handles the exits from the magic room. Each door type checks the location flags for where the
 * player currently stands. If a check passes, it starts the matching walk path and then
 * ExitFromDoor, which plays the door cinematic and loads the target scene. If no check passes, it
 * shows the "cannot reach" dialog. Touch is disabled at the start of Behave and re-enabled only on
 * the failure branches. On success it stays off until the scene changes.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S24-Magic Room/S24DoorBehaviour")]
public class S24DoorBehaviour : InteractiveObjectBehaviour
{
   /// <summary>
   /// Unity serializes enums by their numeric value, so renumbering these would change the door
   /// type already chosen on existing objects.
   /// </summary>
   public enum DOOR_TYPE
   {
      BRIDGE_TO_VILLAGE = 1,
      FOREST_TO_VILLAGE = 2,
      PUZZLE_COTROLLERS = 3,
      BRIDGE_CONTROLLER = 4,
      TO_FOREST = 5,
   }

   public DOOR_TYPE doorType;
   //Public variables
   public CinematicCameraController cccDoor;
   /// <summary>
   /// path1 is used when the player is at the first location flag of a door, and path2 when the
   /// player is at the second.
   /// </summary>
   public CharacterMotionController path1;
   public CharacterMotionController path2;

   public override void Behave ()
   {
      Engine.SetTouchEnabled(false);
      switch(doorType)
      {
         // This door type loads the VILLAGE scene even though it belongs to the bridge controller
         // location.
         case DOOR_TYPE.BRIDGE_CONTROLLER:
            if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_CONTROLLER_LOCATION))
            {
               //Move character
               Engine.GetCharacterMotor().Move(path1);
               StartCoroutine(ExitFromDoor(SCENE.VILLAGE));
            }
            else
            {
               Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
               Engine.SetTouchEnabled(true);
            }
            break;
         case DOOR_TYPE.BRIDGE_TO_VILLAGE:
            if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1))
            {
               //Move character
               Engine.GetCharacterMotor().Move(path1);
               StartCoroutine(ExitFromDoor(SCENE.VILLAGE));
            }
            else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2))
            {
               //Move character
               Engine.GetCharacterMotor().Move(path2);
               StartCoroutine(ExitFromDoor(SCENE.VILLAGE));
            }
            else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_TREE_LOCATION))
            {
               // From the tree location no walk path is started; only the exit cinematic plays.
               StartCoroutine(ExitFromDoor(SCENE.VILLAGE));
            }
            else
            {
               Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
               Engine.SetTouchEnabled(true);
            }
            break;
         case DOOR_TYPE.FOREST_TO_VILLAGE:
            if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_FOREST_LOCATION_1))
            {
               //Move character
               Engine.GetCharacterMotor().Move(path1);
               StartCoroutine(ExitFromDoor(SCENE.VILLAGE));
            }
            else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_FOREST_LOCATION_2))
            {
               //Move character
               Engine.GetCharacterMotor().Move(path2);
               StartCoroutine(ExitFromDoor(SCENE.VILLAGE));
            }
            else
            {
               Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
               Engine.SetTouchEnabled(true);
            }
            break;
         case DOOR_TYPE.PUZZLE_COTROLLERS:
            if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_CONTROLLER_LOCATION))
            {
               //Move character
               Engine.GetCharacterMotor().Move(path1);
               StartCoroutine(ExitFromDoor(SCENE.VILLAGE));
            }
            else
            {
               Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
               Engine.SetTouchEnabled(true);
            }
            break;
         case DOOR_TYPE.TO_FOREST:
            // The forest exit also requires puzzle state 311 before it checks the forest location.
            if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_311))
            {
               if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_FOREST_LOCATION_1))
               {
                  //Move character
                  Engine.GetCharacterMotor().Move(path1);
                  StartCoroutine(ExitFromDoor(SCENE.FOREST));
               }
               else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_FOREST_LOCATION_2))
               {
                  //Move character
                  Engine.GetCharacterMotor().Move(path2);
                  StartCoroutine(ExitFromDoor(SCENE.FOREST));
               }
               else
               {
                  Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
                  Engine.SetTouchEnabled(true);
               }
            }
            else
            {
               Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
               Engine.SetTouchEnabled(true);
            }
            break;
      }
   }

	private IEnumerator ExitFromDoor(SCENE scene)
	{
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[0]);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccDoor);

		// Village background music is started before the cinematic so that it is already playing
		// when the village loads.
		if(scene == SCENE.VILLAGE)
		{
			WELVEREX_MusicManager.PlayBackgroundMusic(SCENE.VILLAGE);
		}

		// The scene change starts 1 s before the camera animation's total duration ends.
		yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration() - 1f);

		Engine.GetSceneManager().ChangeScene(scene, LOCATION.DEFAULT_LOCATION, true);
	}
}
