/*
 * Chooses the magic room's entry cinematic and player path from a set of S24 location flags, then
 * runs them together in Intro. Behave first sets the main area collider off and the tree collider
 * on, and only the tree-location case reverses this. It also advances the caterpillar story: once
 * the leaves are eaten and the cell flag is still unset, it sets the cell flag and saves, and the
 * forest scene reads that flag to pick its cell cinematic. Intro waits for whichever of the walk
 * and the camera run lasts longer, then closes the mask and enables touch.
 */
using UnityEngine;
using System.Collections;

public class MagicRoomInit : InteractiveObjectBehaviour
{
	public CinematicCameraController cccBridgeLocation;
	public CinematicCameraController cccBridgeLocation2;
	public CinematicCameraController cccBridgeControllerLocation;
	public CinematicCameraController cccPuzzleControllerLocation;
	public CinematicCameraController cccForestLocation;
	public CinematicCameraController cccFromForestLocation;
    public CinematicCameraController cccTreeCut;

	public CharacterMotionController pathBridgeInit;
	public CharacterMotionController pathBridgeLocation2Init;
	public CharacterMotionController pathBridgeControllerInit;
	public CharacterMotionController pathPuzzleControllerInit;
	public CharacterMotionController pathForestInit;
	public CharacterMotionController pathFromForestInit;
	public CharacterMotionController pathTree;

    public Collider mainAreaCollider;

    public Collider treeCollider;

	/// <summary>
	/// Holds the last wait computed by Intro, and only Intro writes or reads it.
	/// </summary>
	float introDuratio;

	public override void Behave()
	{
        this.mainAreaCollider.enabled = false;
        this.treeCollider.enabled = true;

		Engine.SetActiveCamera(Engine.GetPlayerCamera());

		// This check stands apart from the else-if chain below, so the chain is still evaluated
		// when BRIDGE_LOCATION_1 is set; within the chain, earlier flags take priority over later
		// ones.
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_1))
		{
			StartCoroutine(Intro(cccBridgeLocation, pathBridgeInit));
		}

		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_LOCATION_2))
		{
			StartCoroutine(Intro(cccBridgeLocation2, pathBridgeLocation2Init));
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_FOREST_LOCATION_1))
		{
			StartCoroutine(Intro(cccForestLocation, pathForestInit));
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_FOREST_LOCATION_2))
		{
			StartCoroutine(Intro(cccFromForestLocation, pathFromForestInit));
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_PUZZLE_CONTROLLER_LOCATION))
		{
			StartCoroutine(Intro(cccPuzzleControllerLocation, pathPuzzleControllerInit));
		}
		else if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_BRIDGE_CONTROLLER_LOCATION))
		{
			StartCoroutine(Intro(cccBridgeControllerLocation, pathBridgeControllerInit));
		}
        else if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S24_TREE_LOCATION))
        {
            this.mainAreaCollider.enabled = true;
            this.treeCollider.enabled = false;
            StartCoroutine(Intro(cccTreeCut, pathTree));
        }

        if(!Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_CELL)
           && Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S29_CATERPILLAR_ATE_LEAVES))
        {
            Engine.GetGameObjectsState().SetState(FLAG_STATE_ID.S29_CATERPILLAR_CELL);
            IOManager.SaveGame();
        }
    }

	IEnumerator Intro(CinematicCameraController ccc, CharacterMotionController path)
	{
		Engine.GetCameraManager().CinematicMaskOpen();

		Engine.GetCameraManager().StartCinematicCameraAnimation(ccc);
		// Move returns the walk's duration, and the larger value is kept. For example, a 4 s walk
		// and a 6.5 s camera run give a 6.5 s wait, so neither is cut off by the mask closing.
		introDuratio = Mathf.Max(Engine.GetCharacterMotor().Move(path), Engine.GetCameraManager().GetCinematicControllerTotalDuration());

		yield return new WaitForSeconds(introDuratio);

		Engine.GetCameraManager().CinematicMaskClose();
		Engine.SetTouchEnabled(true);
	}
}
