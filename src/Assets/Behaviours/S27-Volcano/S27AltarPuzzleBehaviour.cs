/*
 * Starts the inner-being cinematic on the first Behave call, after recording a started flag and
 * saving the game. CheckSolution reports whether each of three altars holds its own matching
 * stone.
 */
using UnityEngine;

/// ----------------------------------------------
/// <summary> Browables stone puzzle. </summary>
/// ----------------------------------------------
[AddComponentMenu("Behaviours/S27-Volcano/S27AltarPuzzleBehaviour")]
public class S27AltarPuzzleBehaviour : InteractiveObjectBehaviour {

	public S27InnerBeingVehicleBehaviour wormVehicle;
	
	bool m_BehaveIsDone = true;

	/// <summary>
	/// Returns true only when all three placed flags are set: the companionship, transition and
	/// trust altars each hold the stone of their own kind.
	/// </summary>
	public bool CheckSolution () {

		if ( Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S27_COMPANIONSHIP_ALTAR_COMPANIONSHIP_STONE_PLACED) &&
		     Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S27_TRANSITION_ALTAR_TRANSITION_STONE_PLACED) &&
			 Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S27_TRUST_ALTAR_TRUST_STONE_PLACED) 	){
			return true;
		} else{
			return false;
		}
	}

	public override void Behave (){

		if(!m_BehaveIsDone){
			return;
		}

		// Cleared before the flag, the save and the cinematic, so any later Behave call returns at
		// the guard above.
		m_BehaveIsDone = false;

        Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S27_CALL_INNER_BEING_STARTED);
		IOManager.SaveGame ();

		// InnerBeing Vehicle
		// call the inner being
		wormVehicle.StartCinematic();
	}
}
