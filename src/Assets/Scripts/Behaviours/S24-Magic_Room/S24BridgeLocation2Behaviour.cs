/*
 * Moves the player from the first bridge spot to the second. This is allowed only when the puzzle
 * is in state 222 and the player is currently at bridge location 1. Touch and behaveIsDone block
 * repeated taps while the walk and the cinematic play. Afterwards the location flags are swapped
 * and the game is saved.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S24-Magic Room/S24BridgeLocation2Behaviour")]
public class S24BridgeLocation2Behaviour : InteractiveObjectBehaviour
{
   //Public variables
   public CinematicCameraController cccBridgeLocation2;
   public CharacterMotionController pathBridgeLocation2;

   //Properties
   private bool behaveIsDone = true;

   public override void Behave ()
   {
      if(behaveIsDone)
      {
         Engine.SetTouchEnabled(false);
         behaveIsDone = false;
         if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_222))
         {
            if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1))
            {
               StartCoroutine(GoToBridgeLocation2());
            }
            else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2) || Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_TREE_LOCATION))
            {
               Engine.SetTouchEnabled(true);
               behaveIsDone = true;
            }
            else
            {
               CannotReach();
            }
         }
         else
         {
            CannotReach();
         }
      }
   }

   /// <summary>
   /// Shows the "cannot reach" dialog and releases the input lock taken in Behave.
   /// </summary>
   private void CannotReach()
   {
      Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
      Engine.SetTouchEnabled(true);
      behaveIsDone = true;
   }

   private IEnumerator GoToBridgeLocation2()
   {
		Engine.GetCameraManager().CinematicMaskOpen(new CinematicParam[0]);
		Engine.GetCameraManager().StartCinematicCameraAnimation(cccBridgeLocation2);

		// Move returns the walk duration. Waiting for the longer of the walk and the camera
		// animation ensures that both have finished before the location flags change.
		yield return new WaitForSeconds(Mathf.Max(Engine.GetCharacterMotor().Move(pathBridgeLocation2), Engine.GetCameraManager().GetCinematicControllerTotalDuration()));

      // Clears location 1 before setting location 2, so that only one bridge location flag is set.
      Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1);
      Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2);

      //Save Game State
      IOManager.SaveGame();

      Engine.SetTouchEnabled(true);
      behaveIsDone = true;

		Engine.GetCameraManager().CinematicMaskClose();
   }
}
