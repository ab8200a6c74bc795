/*
 * Moves the player across to the tree once the bridge is up and puzzle state 222 is set. Behave
 * checks the location and bridge flags and either pops the cannot-reach line or starts GoToTree.
 * GoToTree plays a camera cinematic, switches the saved location flags to the tree only, saves and
 * hands control back. behaveIsDone and the touch lock keep a second tap from starting the sequence
 * twice.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Behaviours/S24-Magic Room/S24TreeBehaviour")]
public class S24TreeBehaviour : InteractiveObjectBehaviour
{
	public CinematicCameraController cccTreeCut;
	public CinematicCameraController cccTree;
	public CharacterMotionController pathTree;
	public Collider mainAreaCollider;

	/// <summary>
	/// False from the moment GoToTree starts until its last step, so Behave ignores taps meanwhile.
	/// </summary>
	private bool behaveIsDone = true;
	
	public override void Behave()
	{
		if (behaveIsDone)
		{
			// The player must stand at one of the two bridge spots or already at the tree; every
			// failed check falls through to the cannot-reach line.
			if ( Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1) ||
			     Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2) ||
			     Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_TREE_LOCATION) )
			{
				if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_UP) &&
				    Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_STATE_222))
                {
					Engine.SetTouchEnabled(false);
	                behaveIsDone = false;
	                StartCoroutine(GoToTree());
                    return;
                }
			}

			Engine.GetDialogBallon().Pop("D24_CANNOT_REACH");
		}
	}
	
	private IEnumerator GoToTree()
	{
		// The fade and the walk along pathTree only happen when arriving from a bridge spot; when
		// the player is already at the tree, only cccTree plays.
		if (!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_TREE_LOCATION))
        {
            yield return new WaitForSeconds(Engine.GetCameraManager().FadeInBlack());

            Engine.GetCameraManager().StartCinematicCameraAnimation(cccTreeCut);

            Engine.GetCharacterMotor().Move(pathTree);
            yield return new WaitForSeconds(0.1f);

            Engine.GetCameraManager().FadeOutBlack();
        }
        else
        {
            Engine.GetCameraManager().StartCinematicCameraAnimation(cccTree);
        }

        Engine.GetCameraManager().CinematicMaskOpen();

        yield return new WaitForSeconds(Engine.GetCameraManager().GetCinematicControllerTotalDuration());

        mainAreaCollider.enabled = true;

        Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1);
       	Engine.GetGameObjectsState().UnsetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2);
       	Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S24_TREE_LOCATION);

        IOManager.SaveGame();

		Engine.GetCameraManager().CinematicMaskClose();

		GetComponent<Collider>().enabled = false;
		
		Engine.SetTouchEnabled(true);
		
		behaveIsDone = true;		
	}
}
